/*
 * When Shannon is a companion, ties her to Conway's stair trips through events. The player's stair
 * start sends her up or down her own staircase. Her stair end either sends her to stand by the TV
 * or returns her to following. Actors stay suppressed and the cursor hidden from the stairs start
 * until she is settled: going up, the cursor returns 4 s after she heads for the TV; going down,
 * it returns when she resumes following.
 */
using UnityEngine;
using System.Collections;

public class MarquezFarmHouseShannon : MonoBehaviour
{
	public CharacterCompanion shannon;
	public Transform standPosition;
	public Transform tvPoi;
	protected MarquezFarmStaircase staircase;

	public void Start ()
	{
		staircase = shannon.GetComponent<MarquezFarmStaircase>();
		// Listeners are registered only if the shannon-companion condition holds at Start;
		// otherwise none of these methods are reached through events.
		if (GameStateManager.main.CheckCondition("shannon-companion"))
		{
			EventManager.AddEventListener("player-start-stairs-up", delegate () {
				GoUpStairs();
			}, false);
			
			EventManager.AddEventListener("player-start-stairs-down", delegate () {
				GoDownStairs();
			}, false);
			
			EventManager.AddEventListener("companion-end-stairs-up", delegate () {
				MoveToTv();
			}, false);
			
			EventManager.AddEventListener("companion-end-stairs-down", delegate () {
				FollowConway();
			}, false);
		}
	}
	
	public void GoUpStairs ()
	{
		Actor.suppressAll = true;
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		staircase.WalkUp();
		StartCoroutine(GoUpStairsCoroutine());
	}
	
	public void GoDownStairs ()
	{
		Actor.suppressAll = true;
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		staircase.WalkDown();
	}

	public void MoveToTv ()
	{
		// The companion component stays off from here until FollowConway turns it back on.
		shannon.enabled = false;
		shannon.manager.LookAt(tvPoi);
		shannon.manager.MoveTo(standPosition, null);
		StartCoroutine(ShannonStuckWorkaround());
		StartCoroutine(MoveToTvCoroutine());
	}
	
	public void FollowConway ()
	{
		shannon.manager.ClearLook();
		shannon.manager.ClearMove();
		shannon.enabled = true;
		Actor.suppressAll = false;
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
		PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
	}
	
	public IEnumerator GoUpStairsCoroutine ()
	{
		yield return new WaitForSeconds(8f);
		// Eight seconds into the climb, Conway is sent half a unit along -x from where he stands.
		MarquezFarmConway.main.agent.SetDestination(MarquezFarmConway.main.transform.position - Vector3.right / 2f);
	}
	
	public IEnumerator MoveToTvCoroutine ()
	{
		yield return new WaitForSeconds(4f);
		Actor.suppressAll = false;
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
		PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
	}
	
	/// <summary>
	/// If she has moved less than 1 unit in the first second, her agent is switched off, she is
	/// shifted 1 unit along -x, and the look and move orders are issued again.
	/// </summary>
	public IEnumerator ShannonStuckWorkaround ()
	{
		Vector3 start = shannon.transform.position;
		yield return new WaitForSeconds(1f);
		if (Vector3.Distance(start, shannon.transform.position) < 1f)
		{
			shannon.manager.agent.enabled = false;
			shannon.transform.position -= Vector3.right;
			shannon.manager.agent.enabled = true;
			shannon.manager.LookAt(tvPoi);
			shannon.manager.MoveTo(standPosition, null);
		}
	}
}
