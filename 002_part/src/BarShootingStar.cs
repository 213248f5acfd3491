/*
 * Spins the child named Star about its local x axis at 2 to 10 degrees per second. One random draw
 * sets both speed and alpha, so slower stars are fainter.
 */
using UnityEngine;

public class BarShootingStar : MonoBehaviour {
	
	protected Transform star;
	protected float speed;
	
	public void Start() {
		float r = Random.value;
		
		star = transform.Find("Star");
		speed = Mathf.Lerp(2.0f, 10.0f, r);
		star.renderer.material.SetFloat("_Alpha", Mathf.Lerp(0.1f, 0.5f, r));
	}
	
	public void Update() {
		star.localEulerAngles = new Vector3(-Time.time * speed, 0.0f, 0.0f);
	}
}
