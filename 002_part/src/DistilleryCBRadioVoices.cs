/*
 * Plays radio voice lines on the required AudioSource in answer to named events. Two driver events
 * play the two driver clips, and seven dispatcher events play entries 0 to 6 of dispatcherClips by
 * position. A stop event halts playback. Each clip replaces whatever was playing, because PlayClip
 * swaps the source's clip before calling Play.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class DistilleryCBRadioVoices : MonoBehaviour {

	public List<AudioClip> dispatcherClips;
	public AudioClip driverClip1;
	public AudioClip driverClip2;

	void Start () {
		EventManager.AddEventListener (
			"play-driver-1", 
			() => {
				PlayClip (driverClip1);
			}
		);
		
		EventManager.AddEventListener ( 
			"play-driver-2", 
			() => {
				PlayClip (driverClip2);
			}
		);
		
		EventManager.AddEventListener (
			"play-dispatcher-1", 
			() => {
				// The dispatcher events index the list directly, so it needs at least seven clips;
				// a shorter list throws only when the missing entry's event fires.
				PlayClip (dispatcherClips[0]);			
			}
		);

		EventManager.AddEventListener (
			"play-dispatcher-2",
			() => {
				PlayClip (dispatcherClips[1]);			
			}
		);
		
		EventManager.AddEventListener (
			"play-dispatcher-3",
			() => {
				PlayClip (dispatcherClips[2]);			
			}
		);
		
		EventManager.AddEventListener (
			"play-dispatcher-4",
			() => {
				PlayClip (dispatcherClips[3]);			
			}
		);
		
		EventManager.AddEventListener (
			"play-dispatcher-5",
			() => {
				PlayClip (dispatcherClips[4]);			
			}
		);
		EventManager.AddEventListener (
			"play-dispatcher-6",
			() => {
				PlayClip (dispatcherClips[5]);			
			}
		);
		EventManager.AddEventListener (
			"play-dispatcher-7",
			() => {
				PlayClip (dispatcherClips[6]);			
			}
		);
		EventManager.AddEventListener (
			"stop-cb-radio", 
			() => {
				// The stop event halts the source without changing its assigned clip.
				audio.Stop();
			}
		);
	}


	private void PlayClip (AudioClip clip) {
		audio.clip = clip;
		audio.Play ();
	}
}
