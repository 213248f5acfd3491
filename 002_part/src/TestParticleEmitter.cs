/*
 * Makes the sibling LineParticleSystem emit once at start and then again every three seconds, for
 * as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class TestParticleEmitter : MonoBehaviour
{
	IEnumerator Start()
	{
		LineParticleSystem particleSystem = GetComponent<LineParticleSystem>();
		while(true)
		{
			particleSystem.Emit();
			yield return new WaitForSeconds(3.0f);
		}
	}
}
