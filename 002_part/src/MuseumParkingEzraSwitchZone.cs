using UnityEngine;
using System.Collections;

/// <summary>
/// The counterpart of MuseumParkingConwaySwitchZone: while Conway is the player and stays in this
/// zone for timeoutBeforeSwitch seconds, the camera actor glides from Conway to Ezra and control
/// passes to Ezra, who stops playing; once per entry, so control handed back stays with Conway.
/// isEzra says which of the two is the player; it starts from the scene, true when Ezra carries the
/// Player tag.
/// </summary>
public class MuseumParkingEzraSwitchZone : MonoBehaviour
{
	public static bool isEzra;

	public CharacterManager conway;
	public CharacterManager ezra;
	public MuseumParkingEzraPlay ezraPlay;
	public Transform cameraActor;

	public float timeoutBeforeSwitch = 1f;

	bool hasPlayer;

	float timer;

	void Awake()
	{
		// A static outlives the scene, so each load starts from who is tagged as the player.
		isEzra = ezra != null && ezra.gameObject.tag == "Player";
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == conway.gameObject)
		{
			hasPlayer = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject == conway.gameObject)
		{
			hasPlayer = false;
		}
	}

	void Update()
	{
		// As in the Conway zone, leaving pauses the timer and re-entering resumes it.
		if(!isEzra && hasPlayer)
		{
			timer = Mathf.MoveTowards(timer, timeoutBeforeSwitch, Time.deltaTime);

			// Move camera actor towards ezra
			cameraActor.position = Vector3.Lerp(conway.transform.position, ezra.transform.position, timer / timeoutBeforeSwitch);

			if(timer == timeoutBeforeSwitch)
			{
				StartCoroutine(SwitchToEzra());
			}
		}
	}

	IEnumerator SwitchToEzra()
	{
		timer = 0;
		// Conway stops inside the zone; unlike Ezra in the Conway zone he doesn't play his way out, so
		// he counts again only once he walks out and back in.
		hasPlayer = false;

		// The camera follows Ezra from here on.
		cameraActor.parent = ezra.transform;
		cameraActor.localPosition = Vector3.zero;

		isEzra = true;

		// Ezra stops playing and Conway stops where he is.
		if(ezraPlay != null)
		{
			ezraPlay.enabled = false;
		}
		ezra.ClearMove();
		conway.ClearMove();

		yield return new WaitForSeconds(1f);

		// The marker now moves Ezra.
		Marker.main.follower = ezra.agent;

		// Tags are swapped before the switch events fire, as in the Conway zone.
		ezra.gameObject.tag = "Player";
		conway.gameObject.tag = "Untagged";

		EventManager.TriggerEvent("set-all-actors-dirty");
		EventManager.TriggerEvent("switch-player");
	}
}
