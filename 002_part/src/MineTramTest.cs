/*
 * Slows the tram rail animation to a fifth of normal speed and, after each frame's movement,
 * slides the main camera along x to stay level with the Tram child.
 */
using UnityEngine;

public class MineTramTest : MonoBehaviour {
	protected Transform tram;
	public void Start()
	{
		animation["ElkhornMineTramRailAB"].speed = 0.2f;
		tram = transform.Find("Tram");
	}
	public void LateUpdate()
	{
		Vector3 p = Camera.main.transform.position;
		p.x = tram.position.x;
		Camera.main.transform.position = p;
	}
}
