/*
 * Each frame copies a light's range, color, intensity and position into this renderer's material,
 * using primaryLight or, if unset, the one on LineLightGlobal.main.
 */
using UnityEngine;

public class LineLight : MonoBehaviour
{
    public Light primaryLight;

	public void LateUpdate()
	{
		Material m = renderer.material;
        Light l;

        if (primaryLight != null)
        {
            l = primaryLight;
        }
        else
        {
            // Otherwise, use the global primary light.
            l = LineLightGlobal.main.primaryLight;
        }

		// A disabled or inactive light is sent as zero intensity; the other values are left as
		// they were.
		if (l.enabled && l.gameObject.activeInHierarchy)
		{
			m.SetFloat("_LightRange", l.range);
			m.SetColor("_LightColor", l.color);
			m.SetFloat("_LightIntensity", l.intensity);
			m.SetVector("_LightPosition", l.transform.position);
		}
		else
		{
			m.SetFloat("_LightIntensity", 0.0f);
		}
	}
}
