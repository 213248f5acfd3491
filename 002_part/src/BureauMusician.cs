using UnityEngine;

/// <summary>
/// The musician walks to the instrument on musician-enter and away again on musician-exit, like the
/// receptionist. isPerforming is true from the moment the musician reaches the instrument until
/// being sent away; BureauSounds holds the elevator music and bells back meanwhile.
/// </summary>
public class BureauMusician : MonoBehaviour
{
	public static BureauMusician main;

	public Transform enterEndpoint;
	public Transform exitEndpoint;

	[HideInInspector]
	public bool isPerforming;

	protected CharacterManager manager;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}

	public void Start()
	{
		manager = GetComponent<CharacterManager>();
		EventManager.AddEventListener("musician-enter", OnEnter);
		EventManager.AddEventListener("musician-exit", OnExit);
	}

	public void OnEnter()
	{
		if (manager != null && enterEndpoint != null)
		{
			manager.MoveTo(enterEndpoint, OnArriveAtInstrument);
		}
		else
		{
			OnArriveAtInstrument();
		}
	}

	public void OnExit()
	{
		isPerforming = false;
		if (manager != null && exitEndpoint != null)
		{
			manager.MoveTo(exitEndpoint, null);
		}
	}

	public void OnArriveAtInstrument()
	{
		isPerforming = true;
	}
}
