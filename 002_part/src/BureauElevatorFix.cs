/*
 * Watches for the elevator scene getting stuck and lets the player force a reset. Each frame it
 * counts idle time while the cab is not moving, no conversation is running, and a tracked
 * character inside this trigger volume is not moving. Past `timeout` it moves the `icon` into
 * place. Reset requests arrive as flags and are carried out in `Update`. reset1 resets
 * `BureauElevator`, and the resulting "elevator-reset" event sets reset2, which teleports both
 * characters to their stands and restarts the talk trigger.
 */
using UnityEngine;

public class BureauElevatorFix : MonoBehaviour
{
	public static BureauElevatorFix main;
	public CharacterManager conway;
	public CharacterManager shannon;
	public Transform conwayStand;
	public Transform shannonStand;
	public Transform icon;
	public Actor actor;
	public float timeout = 10.0f;

	/// <summary>
	/// Avoidance types read once in `Start` and put back after a reset, since the elevator code
	/// changes them while riding.
	/// </summary>
	protected ObstacleAvoidanceType conwayAvoidance;
	protected ObstacleAvoidanceType shannonAvoidance;

	protected bool haveConway;
	protected bool haveShannon;
	protected bool inConversation;
	protected float timer;
	protected float lastElevation;
	protected Vector3 lastConwayPosition;
	protected Vector3 lastShannonPosition;

	protected bool reset1;
	protected bool reset2;

	public void Awake ()
	{
		if (!main) {
			main = this;
		}
	}
	
	// Use this for initialization
	public void Start ()
	{
		EventManager.AddEventListener("elevator-reset", OnElevatorReset);
		EventManager.AddEventListener("start-conversation", OnStartConversation);
		EventManager.AddEventListener("end-conversation", OnEndConversation);

		conwayAvoidance = conway.agent.obstacleAvoidanceType;
		shannonAvoidance = shannon.agent.obstacleAvoidanceType;
	}

	public void ApplyFix ()
	{
		// Only a flag is set here; the reset itself runs in the next `Update`.
		reset1 = true;
	}

	public void OnElevatorReset ()
	{
		// Raised by the elevator's reset event, and handled on this or a later `Update`.
		reset2 = true;
	}

	public void OnTriggerEnter (Collider other)
	{
		if (other.gameObject == conway.gameObject) {
			haveConway = true;
		}

		if (other.gameObject == shannon.gameObject) {
			haveShannon = true;
		}
	}

	public void OnTriggerExit (Collider other)
	{
		if (other.gameObject == conway.gameObject) {
			haveConway = false;
		}
		
		if (other.gameObject == shannon.gameObject) {
			haveShannon = false;
		}
	}

	public void OnStartConversation ()
	{
		inConversation = true;
	}

	public void OnEndConversation ()
	{
		inConversation = false;
	}
	
	public void Update ()
	{
		if (reset1) {
			BureauElevator.main.Reset();
			reset1 = false;
		}

		if (reset2) {
			conway.ClearMove();
			// The agent is off while the transform is set so the teleport is not overridden by the
			// navigation agent, then it is turned back on at the new spot.
			conway.agent.enabled = false;
			conway.transform.position = conwayStand.position;
			conway.transform.rotation = conwayStand.rotation;
			conway.agent.enabled = true;
			shannon.ClearMove();
			// The companion behaviour is kept off during the teleport so it doesn't issue a follow
			// move in between.
			shannon.GetComponent<CharacterCompanion>().enabled = false;
			shannon.agent.enabled = false;
			shannon.transform.position = shannonStand.position;
			shannon.transform.rotation = shannonStand.rotation;
			shannon.agent.enabled = true;
			shannon.GetComponent<CharacterCompanion>().enabled = true;
			conway.agent.obstacleAvoidanceType = conwayAvoidance;
			shannon.agent.obstacleAvoidanceType = shannonAvoidance;

			Marker.main.Unlock(false);
			Actor.suppressAll = false;
			reset2 = false;
			timer = 0.0f;
			haveConway = false;
			haveShannon = false;
			inConversation = false;
			// Clearing the idle tracking means the icon starts hidden again after a reset.
			lastElevation = 0.0f;

			actor.Trigger("Talk");
		}

		if (!reset1 && !reset2) {
			// A character outside the trigger volume counts as moving, so only characters present
			// in the volume can make the scene look stuck.
			bool validConway = true;
			bool validShannon = true;
			bool validMove = !Mathf.Approximately(BureauElevator.main.elevation, lastElevation);
			if (validMove) {
				timer = 0.0f;
			}
			
			if (haveConway) {
				// Counts as moving only if it moved more than about 0.32 units (squared distance
				// 0.1) since the previous frame.
				validConway = (lastConwayPosition - conway.transform.position).sqrMagnitude > 0.1f;
			}
			
			if (haveShannon) {
				validShannon = (lastShannonPosition - shannon.transform.position).sqrMagnitude > 0.1f;
			}
			
			// The idle timer restarts if a conversation is running, the cab height changed, or
			// every character in the volume is moving.
			if (inConversation || validMove || (validConway && validShannon)) {
				timer = 0.0f;
			} else {
				timer += Time.deltaTime;
			}
			
			if (timer > timeout) {
				// Past the timeout the icon sits at local y 0.1; otherwise it is kept at y -1.
				icon.transform.localPosition = new Vector3(0.5f, 0.1f, 0.0f);
			} else {
				icon.transform.localPosition = new Vector3(0.5f, -1.0f, 0.0f);
			}
			
			lastElevation = BureauElevator.main.elevation;
			lastConwayPosition = conway.transform.position;
			lastShannonPosition = shannon.transform.position;
		}
	}
}
