/*
 * On action lock, moves the overworld target and marker here and clears the bird's target.
 */
using UnityEngine;

public class JulianOverworldVignette : MonoBehaviour
{
	public void OnActionLock ( string name )
	{
	  JulianOverworldTrigger.main.SetTarget( transform.position );
	}
}
