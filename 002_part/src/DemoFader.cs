/*
 * Holds a global opacity that other scripts write. It is clamped to 0..1, the renderer is hidden
 * at 0, and otherwise the value is pushed into _Alpha.
 */
using UnityEngine;

public class DemoFader : MonoBehaviour
{
	public static float opacity = 0;
	
	protected bool suppressed = false;
	
	public void Update ()
	{
		opacity = Mathf.Max(opacity, 0);
		opacity = Mathf.Min(opacity, 1);

		// The suppressed flag makes the renderer toggle only on a change, not every frame.
		if (opacity == 0 && ! suppressed)
		{
			suppressed = true;
			renderer.enabled = false;
		}
		
		if (opacity > 0 && suppressed)
		{
			suppressed = false;
			renderer.enabled = true;
		}
		
		if (renderer.enabled)
			renderer.material.SetFloat(
				"_Alpha",
				opacity
			);
	}
}
