/*
 * When the player enters, plays this cue; an end cue also sets the game var that blocks every
 * later cue of this kind.
 */
using UnityEngine;

public class HotmkMusicCue : MonoBehaviour
{
	public string clipName;
	public bool end;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player" && !GameStateManager.main.CheckCondition("hotmk-played-music-cue"))
		{
			HotmkMusic.main.PlayCue(clipName, end);

			if (end)
			{
				GameStateManager.main.SetGameVar("hotmk-played-music-cue", "true");
			}
		}
	}
}
