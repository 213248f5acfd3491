/*
 * A coroutine walks the character back and forth between two spots, re-issuing the move every 12
 * to 24 seconds, while two named events pause and resume the walking.
 */
using UnityEngine;
using System.Collections;

public class HotmkInternTest : MonoBehaviour
{
	public Transform firstSpot, secondSpot;
	public string disableEventName;
	public string enableEventName;
	protected CharacterManager manager;

	private bool walking = true;
	
	public void Start ()
	{
		manager = GetComponent<CharacterManager>();

		StartCoroutine(MoveSpot());

		// Disabling also clears the current move so the character stops where it is; enabling only
		// lets the next loop pass issue a move.
		EventManager.AddEventListener(disableEventName, () => {
			walking = false;
			manager.ClearMove();
		});
		EventManager.AddEventListener(enableEventName, () => {
			walking = true;
		});
	}
	
	public IEnumerator MoveSpot()
	{
		bool atFirstSpot = false;

		// The loop runs before any wait, so this move is cleared at once and the first pass heads
		// to firstSpot.
		manager.MoveTo(secondSpot);

		while (true)
		{
			if (walking)
			{
				manager.ClearMove();
				manager.MoveTo(atFirstSpot ? secondSpot : firstSpot);

				// The flag flips only on walking passes, so after a pause the alternation picks up
				// where it stopped.
				atFirstSpot = !atFirstSpot;
			}
			
			yield return new WaitForSeconds(Random.Range(12f, 24f));
		}
	}
}
