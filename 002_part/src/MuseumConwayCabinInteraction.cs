/*
 * Handles the cabin through three events. Entering sends Conway inside and crossfades audio tagged
 * "downstairs" to "cabin-interior" over 20 s, and exiting fades back over 3 s. When the
 * conversation ends, Conway walks out with the cursor and marker locked, then both are restored
 * and the companions follow again. Start plays the story clip in advance at zero volume under
 * "cabin-interior", so the fade-in raises it.
 */
using UnityEngine;

public class MuseumConwayCabinInteraction : MonoBehaviour
{
	public CharacterManager conway;
	public CharacterManager shannon;
	public CharacterManager dog;

	public Transform insideCabinPosition;
	public Transform outsideCabinPosition;
	
	public AudioClip floraStoryAudio;
	
	private void Start()
	{
		EventManager.AddEventListener("conway-enters-cabin", OnEnterCabin);
		EventManager.AddEventListener("conway-exits-cabin", OnExitCabin);
		EventManager.AddEventListener("end-flora-conversation", OnEndFloraConversation);
		
		PlayingSound s = AudioManager.PlayClip(floraStoryAudio, true, 0.2f);
		s.tags.Add("cabin-interior");
		s.Volume = 0.0f;
	}
	
	private void OnEnterCabin()
	{
		// The companions stop following before Conway moves and follow again only after the
		// conversation ends.
		shannon.ClearFollow();
		dog.ClearFollow();
		
		conway.MoveTo(insideCabinPosition, null);
		
		AudioManager.FadeOutTag("downstairs", 20.0f);
		AudioManager.FadeInTag("cabin-interior", 20.0f);
	}
	
	private void OnExitCabin()
	{
		AudioManager.FadeOutTag("cabin-interior", 3.0f);
		AudioManager.FadeInTag("downstairs", 3.0f);
	}
	
	private void OnEndFloraConversation()
	{
		EventManager.TriggerEvent("disable-cursor");
		Marker.main.Lock();
		// Input stays locked until this callback runs, when MoveTo reaches the outside position.
		conway.MoveTo(outsideCabinPosition, delegate() {
			EventManager.TriggerEvent("enable-cursor");
			Marker.main.Unlock(false);
			shannon.Follow(conway);
			dog.Follow(conway);
		});
	}
}
