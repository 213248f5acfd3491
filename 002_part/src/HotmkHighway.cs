/*
 * Each frame shows the front bridge when the player's z is above zero and the back bridge
 * otherwise, so only one is active; z of exactly zero counts as the back.
 */
using UnityEngine;

public class HotmkHighway : MonoBehaviour
{
	public Transform bridgeFront;
	public Transform bridgeBack;

	public void Update()
	{
		bool playerOnRight = HotmkCamera.main.player.transform.position.z > 0 ? true : false;

		if (playerOnRight)
		{
			bridgeFront.gameObject.SetActive(true);
			bridgeBack.gameObject.SetActive(false);
		}
		else
		{
			bridgeFront.gameObject.SetActive(false);
			bridgeBack.gameObject.SetActive(true);
		}
	}
}
