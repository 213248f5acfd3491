/*
 * Each late frame drives lights and glow materials from the camera's normalized location: the
 * ambient light widens, brightens and sinks, the player glow tracks the player sideways and fades
 * in, and the ceiling, drips and ambient glow fade out as the location rises.
 */
using UnityEngine;

public class HotmkLighting : MonoBehaviour
{
	public Light ambientLight;
	public Light fireLight;
	public float playerGlowNear;
	public float playerGlowFar;
	public Transform player;
	public Transform playerGlow;
	public Transform ceiling;
	public Transform drips;
	public Transform ambientGlow;

	protected float playerGlowAlbedo;

	public void LateUpdate()
	{
		// v feeds the ambient light; for example v = 0.5 gives range 70, intensity 0.6 and local
		// height -37.5.
		float v = Lerp.EaseInOut(0f, 1f, HotmkCamera.main.normalizedLocation, 0.1f, 0.9f);

		ambientLight.range = Mathf.Lerp(40f, 100f, v);
		ambientLight.intensity = Mathf.Lerp(0.4f, 0.8f, v);

		Vector3 pos;

		pos = ambientLight.transform.localPosition;
		pos.y = Mathf.Lerp(-25f, -50f, v);
		ambientLight.transform.localPosition = pos;

		pos = playerGlow.transform.localPosition;
		pos.y = Mathf.Lerp(-20f, -60f, HotmkCamera.main.normalizedLocation);
		pos.z = Mathf.Lerp(playerGlowNear, playerGlowFar, HotmkCamera.main.normalizedLocation);
		// x is the player's position in the orbit transform's space, so the glow follows the
		// player sideways while y and z follow the camera location.
		pos.x = HotmkCamera.main.orbitTransform.InverseTransformPoint(player.position).x;
		playerGlow.transform.localPosition = pos;

		playerGlowAlbedo = Lerp.Linear(0f, 1f, HotmkCamera.main.normalizedLocation, 0.1f, 0.25f);

		// The renderer is switched only when its state must change and stays hidden while the
		// albedo is exactly zero.
		if (playerGlowAlbedo == 0f && playerGlow.renderer.enabled)
		{
			playerGlow.renderer.enabled = false;
		}
		if (playerGlowAlbedo > 0f && !playerGlow.renderer.enabled)
		{
			playerGlow.renderer.enabled = true;
		}
		playerGlow.renderer.material.SetFloat("_Albedo", playerGlowAlbedo);

		// Ends are reversed, so these three surfaces fade as the camera location rises.
		float albedo = Lerp.EaseInOut(1f, 0f, HotmkCamera.main.normalizedLocation, 0.1f, 0.9f);
		ceiling.renderer.material.SetFloat("_Albedo", albedo);
		drips.renderer.material.SetFloat("_Albedo", albedo);
		ambientGlow.renderer.material.SetFloat("_Albedo", albedo);
	}
}
