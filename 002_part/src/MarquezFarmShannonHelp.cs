/*
 * Scripts Shannon supporting a limping Conway as they walk together. Entering the trigger runs
 * Setup: Conway walks to the start point, Shannon is brought to him, paired clips fade in over one
 * second, and then her transform is pinned to his. StopHelp runs Teardown, which fades the pair
 * out, releases the pin and restores Shannon's companion behaviour. While helpEnabled holds,
 * Update drives the paired clips from the limp's states scaled by weight, and LateUpdate spreads
 * the two armature roots apart by offset.
 */
using UnityEngine;
using System.Collections;

public class MarquezFarmShannonHelp : MonoBehaviour
{
	public static MarquezFarmShannonHelp main;
	public CharacterManager conway;
	public CharacterManager shannon;
	public Transform conwayRoot;
	public Transform shannonRoot;
	public Transform startpoint;
	public Transform endpoint;
	[HideInInspector] public bool helpEnabled;
	[HideInInspector] public float weight;
	[HideInInspector] public float offset;
	[HideInInspector] public float offsetTarget;
	[HideInInspector] public bool lockCharacters;
	protected AnimationState conwayIdle;
	protected AnimationState conwayWalk;
	protected AnimationState shannonIdle;
	protected AnimationState shannonWalk;
	protected ConwayLimp limp;
	protected CharacterFollower follower;
	
	public void Awake ()
	{
		// Only the first instance to wake becomes main.
		if (!main) main = this;
	}
	
	public void Start ()
	{
		limp = conway.GetComponent<ConwayLimp>();
		follower = shannon.GetComponent<CharacterFollower>();
		
		conwayIdle = conway.animation["MarquezFarmConwayLimpIdleShannon"];
		conwayWalk = conway.animation["MarquezFarmConwayLimpWalkShannon"];
		shannonIdle = shannon.animation["MarquezFarmShannonLimpIdleConway"];
		shannonWalk = shannon.animation["MarquezFarmShannonLimpWalkConway"];
		
		// Idle on layer 101 sits above walk on 100. All four clips run at speed 0, so their time
		// comes only from the limp states copied in Update.
		conwayIdle.layer = 101;
		conwayWalk.layer = 100;
		shannonIdle.layer = 101;
		shannonWalk.layer = 100;
		
		conwayIdle.speed = 0f;
		conwayWalk.speed = 0f;
		shannonIdle.speed = 0f;
		shannonWalk.speed = 0f;
		weight = 0f;

		// The object deactivates itself when Shannon is not a companion, so the trigger never
		// starts Setup.
		if (!GameStateManager.main.CheckCondition("shannon-companion")) gameObject.SetActive(false);
	}
	
	public void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player")
		{
			StartHelp();
		}
	}
	
	public void Update ()
	{
		if (helpEnabled)
		{
			// offset moves toward its target at 1 per second, so the change from 0 to 1 takes one
			// second.
			offset = Mathf.MoveTowards(offset, offsetTarget, Time.deltaTime);
			// For example, limp walk weight 0.8 with help weight 0.5 gives both walk clips 0.4; at
			// weight 0 the paired clips contribute nothing.
			conwayIdle.weight = shannonIdle.weight = limp.idleState.weight * weight;
			conwayWalk.weight = shannonWalk.weight = limp.walkState.weight * weight;
			conwayIdle.normalizedTime = shannonIdle.normalizedTime = limp.idleState.normalizedTime;
			conwayWalk.normalizedTime = shannonWalk.normalizedTime = limp.walkState.normalizedTime;
			if (lockCharacters)
			{
				shannon.transform.position = conway.transform.position;
				shannon.transform.rotation = conway.transform.rotation;
			}
		}
	}
	
	public void LateUpdate ()
	{
		if (helpEnabled)
		{
			Vector3 pos = Vector3.zero;
			// At offset 1, Conway's root sits 0.3 toward local +x and Shannon's 0.3 toward -x; it
			// is set in LateUpdate so it applies on top of that frame's animation.
			pos.x = offset * 0.3f;
			conwayRoot.localPosition = pos;
			pos.x = -offset * 0.3f;
			shannonRoot.localPosition = pos;
		}
	}

	public void StartHelp ()
	{
		StartCoroutine(Setup());
	}

	public void StopHelp ()
	{
		StartCoroutine(Teardown());
	}
	
	public IEnumerator Setup ()
	{
		Marker.main.Lock();
		bool sleep = true;
		// Polls each frame until MoveTo's callback clears sleep; Setup does not go on until that
		// callback runs.
		conway.MoveTo(startpoint, delegate { sleep = false; });
		while (sleep == true) yield return null;
		
		// helpEnabled turns on here with weight still 0, so only the root spread shows until the
		// fade-in further down.
		helpEnabled = true;
		offsetTarget = 1f;
		conway.agent.Stop();
		yield return new WaitForSeconds(0.5f);
		conway.agent.enabled = false;
		// Avoidance is off on both agents while they share a spot; Teardown sets it back to high
		// quality.
		conway.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		shannon.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		yield return new WaitForSeconds(2f);
		
		sleep = true;
		// Shannon's companion and follower components stay off until Teardown re-enables them.
		shannon.GetComponent<CharacterCompanion>().enabled = false;
		shannon.GetComponent<CharacterFollower>().enabled = false;
		shannon.MoveTo(conway.transform, delegate { sleep = false; });
		while (sleep == true) yield return null;
		
		shannon.agent.Stop();
		yield return new WaitForSeconds(0.5f);
		// Conway's agent is back on so he can move, while Shannon's stays off and this script
		// places her instead.
		shannon.agent.enabled = false;
		conway.agent.enabled = true;
		conwayIdle.enabled = conwayWalk.enabled = true;
		shannonIdle.enabled = shannonWalk.enabled = true;
		conwayIdle.weight = conwayWalk.weight = shannonIdle.weight = shannonWalk.weight = 0f;
		yield return new WaitForSeconds(0.5f);
		
		// Each frame, weight rises by deltaTime toward 1 while Shannon slides and turns toward
		// Conway at 1 unit per second. MoveTowards lands exactly on 1, so the break fires after
		// about one second of frames.
		while (weight <= 1f)
		{
			shannon.transform.position = Vector3.MoveTowards(shannon.transform.position, conway.transform.position, Time.deltaTime);
			shannon.transform.forward = Vector3.MoveTowards(shannon.transform.forward, conway.transform.forward, Time.deltaTime);
			weight = Mathf.MoveTowards(weight, 1f, Time.deltaTime);
			yield return null;
			if (weight == 1f) break;
		}
		
		// From here, Update copies Conway's position and rotation onto Shannon every frame.
		lockCharacters = true;
		yield return new WaitForSeconds(1f);
		Marker.main.Unlock(false);
		// Disabling the trigger collider keeps re-entry from starting Setup again.
		collider.enabled = false;
		yield return null;
	}

	public IEnumerator Teardown ()
	{
		Marker.main.Lock();
		lockCharacters = false;
		
		// Mirrors the fade-in: weight falls to 0 over one second, with the pin already released.
		while (weight >= 0f)
		{
			weight = Mathf.MoveTowards(weight, 0f, Time.deltaTime);
			yield return null;
			if (weight == 0f) break;
		}
		
		// Drops the marker one unit ahead of Conway before control returns.
		Marker.main.Drop(conway.transform.position + conway.transform.forward, true, true);
		conwayIdle.enabled = conwayWalk.enabled = false;
		shannonIdle.enabled = shannonWalk.enabled = false;
		conwayIdle.weight = conwayWalk.weight = shannonIdle.weight = shannonWalk.weight = 0f;
		yield return new WaitForSeconds(1f);
		
		// The roots ease back together over the next second, and helpEnabled stays on until then
		// so LateUpdate keeps applying the shrinking offset.
		offsetTarget = 0f;
		shannon.agent.enabled = true;
		shannon.GetComponent<CharacterFollower>().enabled = true;
		shannon.GetComponent<CharacterCompanion>().enabled = true;
		conway.agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		shannon.agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		yield return new WaitForSeconds(1f);
		helpEnabled = false;
		Marker.main.Unlock(false);
		yield return null;
	}
}
