/*
 * Starts the intro and environmental clips through AudioManager when the object starts: the
 * environmental clip with the second argument true and at 0.02, the intro at 0.1.
 */
using UnityEngine;

public class MineEntranceSounds : MonoBehaviour
{
	public MineEntranceSounds main;
	
	public AudioClip environmentalSound;
	public AudioClip introSound;
	
	public void Awake()
	{
		main = this;
	}
	
	public void Start()
	{
		AudioManager.PlayClip(introSound, false, 0.1f);
		AudioManager.PlayClip(environmentalSound, true, 0.02f);
	}
}
