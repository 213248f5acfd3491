/*
 * Drives the stage camera each frame from BarCeiling.main.time and from a sine sway that the
 * "start-pivot" and "stop-pivot" events toggle. As ceiling time goes from 0 to 1, pitch eases from
 * -4 to -5 degrees and field of view from 10 to 8.5.
 */
using UnityEngine;

public class BarCameraRig : MonoBehaviour
{
	public static BarCameraRig main;

	public float pivotSpeed;
	public float pivotAmount;

	protected CameraControl stageControl;

	public bool pivotEnabled;
	protected float pivotTime;
	protected float pivotMultiplier;
	protected float pivotMultiplierVelocity;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}

	public void Start()
	{
		// CameraRig.main must already hold a "Stage" control when Start runs.
		stageControl = CameraRig.main.controls["Stage"];

		EventManager.AddEventListener("start-pivot", delegate()
		{
			OnPivotStart();
		});
		EventManager.AddEventListener("stop-pivot", delegate()
		{
			OnPivotStop();
		});
	}

	public void Update()
	{
		pivotTime += Time.deltaTime;
		// The multiplier glides toward 1 or 0, so the sway fades in and out instead of snapping.
		pivotMultiplier = Maths.AccelerateTowards(pivotMultiplier, pivotEnabled ? 1.0f : 0.0f, ref pivotMultiplierVelocity, 0.1f, 0.1f);

		Camera.main.transform.localEulerAngles = new Vector3(Lerp.EaseInOut(-4, -5.0f, BarCeiling.main.time, 0, 1), 0, 0);
		stageControl.fieldOfView = Lerp.EaseInOut(10, 8.5f, BarCeiling.main.time, 0.25f, 0.75f);

		float colorBlend = Lerp.EaseInOut(0, 1, BarCeiling.main.time, 0.25f, 0.75f);

		// One sway cycle takes 1/pivotSpeed seconds, for example 2 s at 0.5, with a peak yaw of
		// pivotAmount times the multiplier.
		stageControl.transform.parent.localEulerAngles = new Vector3(0, Mathf.Sin(pivotTime * pivotSpeed * Mathf.PI * 2) * pivotAmount * pivotMultiplier, 0);

		// Once ceiling time passes 0.25, the blend is above zero and the cursor is forced into
		// screen space; nothing here turns that off.
		if (colorBlend > 0)
		{
			Cursor.main.alwaysForceScreenSpace = (colorBlend > 0);
			Cursor.main.screenSpace = (colorBlend > 0);
		}
	}

	public void OnPivotStart()
	{
		pivotTime = 0;
		pivotEnabled = true;
	}

	public void OnPivotStop()
	{
		pivotEnabled = false;
	}
}
