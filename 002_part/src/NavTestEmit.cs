/*
 * Copies the emit value into the material's _Emit property every frame.
 */
using UnityEngine;

public class NavTestEmit : MonoBehaviour {
	public float emit;
	
	public void Update()
	{
		renderer.material.SetFloat("_Emit", emit);
	}
}
