using UnityEngine;

public class JulianCrashRecovery : MonoBehaviour
{
	public TextAsset conversation;
	
	void Start()
	{
		// delay conversation start by one frame to give an extra
		// frame of margin to account for any unseen lag
		StartCoroutine(TimeUtils.DelayOneFrame(() => {
			DialogManager.LoadAndStartConversation(conversation, new Vector3(0.5f, 0.5f, 0));
		}));

		EventManager.AddEventListener("end-julian-crash-conversation", OnEndConversation);
	}

	void OnEndConversation()
	{
		EventManager.TriggerEvent("disable-cursor");
		// The cursor is disabled before travel so no input lands during the scene change.
		SceneChangeManager.main.TravelToScene("JulianOverworld", false, false);
	}
}
