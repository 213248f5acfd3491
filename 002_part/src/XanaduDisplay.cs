using UnityEngine;

/// <summary>
/// The settings of the vector display that the Xanadu scripts drive. brightness scales the beam,
/// ghosting is how much of the last image lingers as afterglow (0 none, 1 full), beamScale and
/// beamSpeed size and pace the beam's sweep, and beamTime is the sweep's clock, advancing at
/// beamSpeed. Every frame they go to the display shaders as globals. ClearGhosting wipes the
/// afterglow: at once for a cut (immediate), or by letting it die away over clearDuration when the
/// camera comes to rest.
/// </summary>
public class XanaduDisplay : MonoBehaviour
{
	public static XanaduDisplay main;

	public float brightness = 1.0f;
	public float ghosting = 0.0f;
	public float beamScale = 1.0f;
	public float beamSpeed = 1.0f;

	[HideInInspector]
	public float beamTime;

	public float clearDuration = 0.25f;

	// 1 when a gradual clear starts, falling back to 0 over clearDuration; meanwhile the afterglow
	// keeps only half as much of itself each frame, so it dies away within a few frames.
	protected float clearing;
	// Set by an immediate clear: no afterglow at all on the next frame drawn.
	protected bool clearNextFrame;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}

	/// <summary>
	/// Wipes the afterglow. immediate drops it on the next frame; otherwise it fades out quickly.
	/// </summary>
	public void ClearGhosting(bool immediate)
	{
		if (immediate)
		{
			clearNextFrame = true;
		}
		else
		{
			clearing = 1.0f;
		}
	}

	public void LateUpdate()
	{
		beamTime += Time.deltaTime * beamSpeed;

		float effectiveGhosting = ghosting * (1.0f - 0.5f * clearing);
		if (clearNextFrame)
		{
			effectiveGhosting = 0.0f;
			clearNextFrame = false;
		}
		clearing = Mathf.MoveTowards(clearing, 0.0f, Time.deltaTime / clearDuration);

		Shader.SetGlobalFloat("_XanaduBrightness", brightness);
		Shader.SetGlobalFloat("_XanaduGhosting", effectiveGhosting);
		Shader.SetGlobalFloat("_XanaduBeamScale", beamScale);
		Shader.SetGlobalFloat("_XanaduBeamSpeed", beamSpeed);
		Shader.SetGlobalFloat("_XanaduBeamTime", beamTime);
	}
}
