using UnityEngine;

/// <summary>
/// The storage room's lights: its own Light components and those of its children, unless a list is
/// set. LightsOff and LightsOn switch them all (StorageCutscene turns them off for the collapse
/// and on after the flashback); the scene events lights-off and lights-on do the same, and each
/// switch-off-single-light puts out the next light that is still on.
/// </summary>
public class StorageLighting : MonoBehaviour
{
	public Light[] lights;

	public void Awake()
	{
		if (lights == null || lights.Length == 0)
		{
			lights = GetComponentsInChildren<Light>();
		}
	}

	public void Start()
	{
		EventManager.AddEventListener("lights-off", LightsOff);
		EventManager.AddEventListener("lights-on", LightsOn);
		EventManager.AddEventListener("switch-off-single-light", SwitchOffSingleLight);
	}

	public void LightsOff()
	{
		foreach (Light l in lights)
		{
			l.enabled = false;
		}
	}

	public void LightsOn()
	{
		foreach (Light l in lights)
		{
			l.enabled = true;
		}
	}

	public void SwitchOffSingleLight()
	{
		foreach (Light l in lights)
		{
			if (l.enabled)
			{
				l.enabled = false;
				return;
			}
		}
	}
}
