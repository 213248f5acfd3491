using UnityEngine;

/// <summary>
/// Plays the lower depths' gaze-triggered conversations. A LowerDepthsRiftConversation of the
/// current act hands itself over when the cursor enters it; its lines are then shown one after the
/// other on textMesh, each for its own duration (baseTextDisplayDuration per text row), with the
/// line's events, looks and swigs run as it appears. A mute line runs its events but shows no text.
/// One conversation plays at a time; one entered meanwhile is ignored and can be entered again
/// later. end-act moves on to the next act and stops the conversation under way.
/// </summary>
public class LowerDepthsRiftDialogManager : MonoBehaviour
{
	public static LowerDepthsRiftDialogManager main;

	public int currentAct;

	/// <summary>
	/// Seconds each row of a line's text stays up.
	/// </summary>
	public float baseTextDisplayDuration = 2.0f;

	public TextMesh textMesh;

	protected LowerDepthsRiftConversation conversation;
	protected float lineTime;

	public void Awake()
	{
		// Set here, because the conversations' lines read baseTextDisplayDuration while they parse.
		if (!main)
		{
			main = this;
		}
	}

	public void Start()
	{
		EventManager.AddEventListener("end-act", OnEndAct);
		Show(null);
	}

	public void EnterConversationTrigger(LowerDepthsRiftConversation trigger)
	{
		if (conversation != null)
		{
			return;
		}

		conversation = trigger;
		StartLine(conversation.GetLine());
	}

	public void Update()
	{
		if (conversation == null)
		{
			return;
		}

		lineTime = Mathf.MoveTowards(lineTime, 0.0f, Time.deltaTime);
		if (lineTime == 0.0f)
		{
			// The conversation is asked for its line again, since an event of the last line may
			// have changed it; past the last line it has ended and gives null. An end-act fired by
			// its ending has already stopped it.
			conversation.AdvanceLine();
			if (conversation != null)
			{
				StartLine(conversation.GetLine());
			}
		}
	}

	protected void StartLine(LowerDepthsRiftConversationLine line)
	{
		if (line == null)
		{
			conversation = null;
			Show(null);
			return;
		}

		lineTime = line.duration;
		Show(line.mute ? null : line.text);
		line.RunEvents();
	}

	protected void Show(string text)
	{
		if (textMesh != null)
		{
			textMesh.text = text == null ? string.Empty : text;
		}
	}

	public void OnEndAct()
	{
		currentAct++;
		conversation = null;
		Show(null);
	}
}
