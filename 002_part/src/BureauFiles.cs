/*
 * After each frame's updates, feeds the global lighting blend into the lamp glow's `_Albedo`.
 */
using UnityEngine;

public class BureauFiles : MonoBehaviour
{
	public Transform lampGlow;

	public void LateUpdate ()
	{
		lampGlow.renderer.material.SetFloat("_Albedo", BureauLighting.main.blend);
	}
}
