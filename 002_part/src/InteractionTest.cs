/*
 * Walks Shannon's character to a target, passing MoveTo a callback that turns it to look at
 * Conway's focus.
 */
using UnityEngine;

public class InteractionTest : MonoBehaviour
{
	public CharacterManager shannonManager;
	public CharacterManager conwayManager;
	public Transform shannonTarget;

	public void MoveShannonToTarget()
	{
		this.shannonManager.MoveTo(shannonTarget, delegate {
			this.shannonManager.LookAt(conwayManager.focus);
		});
	}

	public void Start()
	{
	}
}
