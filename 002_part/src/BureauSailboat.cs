/*
 * Rocks a boat with the sine of time × timeScale on X and the cosine on Z, scaled by magnitude.
 * The boat is hidden until the bureau has been visited and left.
 */
using UnityEngine;

public class BureauSailboat : MonoBehaviour {

	public float timeScale;
	public Vector3 magnitude;
	
	public void Start () {
		if ( !GameStateManager.main.CheckCondition("bureau-visited-and-left") ) {
			gameObject.SetActive(false);
		}
	}
	
	public void Update () {
		transform.localEulerAngles
			= new Vector3(Mathf.Sin(Time.time * timeScale) * magnitude.x, 0, Mathf.Cos(Time.time * timeScale) * magnitude.z);
	}
	
}
