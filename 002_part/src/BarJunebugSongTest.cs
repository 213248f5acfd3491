/*
 * Debug key O plays the song sequence once: seat the party without banter, start the song, then
 * raise the ceiling 6 s later. The running flag blocks repeat presses.
 */
using UnityEngine;

public class BarJunebugSongTest : MonoBehaviour
{
	private bool running;

	private void Start()
	{
		DebugManager.main.AddKey(KeyCode.O, delegate()
		{
			if (running)
			{
				return;
			}
			running = true;

			BarBlocking.main.PartySits(false);

			JunebugMusicController.main.StartSong();

			StartCoroutine(TimeUtils.Delay(BarCeiling.main.Elevate, 6));
		});
	}
}
