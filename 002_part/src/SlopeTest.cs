/*
 * Space toggles the target mobility between 1 and 0, and the player's platform mobility moves
 * toward it at one unit per second.
 */
using UnityEngine;

public class SlopeTest : MonoBehaviour {
	public CharacterManager player;
	
	protected float targetMobility = 1.0f;
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space)) {
			// Only an exact 1 switches to 0; any other value switches to 1.
			if (targetMobility == 1.0f) {
				targetMobility = 0.0f;
			}
			else {
				targetMobility = 1.0f;
			}
		}
		
		player.platform.mobility = Mathf.MoveTowards(player.platform.mobility, targetMobility, Time.deltaTime);
	}
}
