/*
 * Swings the body and its line overlay together in an elliptical oscillation whose amplitude grows
 * toward maxSwing while the tram light is off and settles toward minSwing while it is on.
 */
using UnityEngine;

public class ElkhornMineMandolin : MonoBehaviour
{
	#region public members
	
	public float speed;
	public float minSwing;
	public float maxSwing;
	
	public Transform body;
	public Transform lines;
	public ElkhornMineTramLight tramLight;
	
	#endregion
	
	#region protected members
	
	[HideInInspector]
	public float intensityDamped;
	[HideInInspector]
	public float intensityVelocity;
	
	#endregion
	
	#region public methods
	
	public void Update()
	{
		// The damped value heads to 1 in darkness over a smoothing time of 2 and back to 0 under
		// the light over a slower 10.
		intensityDamped = Mathf.SmoothDamp(intensityDamped, tramLight.lightEnabled ? 0 : 1, ref intensityVelocity, tramLight.lightEnabled ? 10 : 2);

		Vector3 angle;
		
		float swingScale = Mathf.Lerp(minSwing, maxSwing, intensityDamped);
		// With minSwing 2, maxSwing 10 and intensityDamped 0.5, swingScale is 6, so the y angle
		// sweeps ±6 degrees and the x angle ±1.5.
		angle = new Vector3(Mathf.Cos(Time.time * speed) * swingScale * 0.25f, Mathf.Sin(Time.time * speed) * swingScale, 0);
		body.localEulerAngles = angle;
		lines.localEulerAngles = angle;
	}

	#endregion
}
