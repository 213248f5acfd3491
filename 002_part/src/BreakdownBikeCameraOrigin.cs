/*
 * Turns the bike camera around the bike by scrubbing a paused BreakdownSpin clip. Public methods
 * set a target counted in whole turns, and Update eases spinTime toward that target.
 */
using UnityEngine;

public class BreakdownBikeCameraOrigin : MonoBehaviour {
	public static BreakdownBikeCameraOrigin main;
	
	protected AnimationState spin;
	protected float spinTime;
	protected float spinTimeTarget;
	protected float spinTimeVelocity;
	
	public void Awake () {
		main = this;
	}
	
	public void Start () {
		spin = animation["BreakdownSpin"];
		spin.enabled = true;
		spin.weight = 1;
		spin.speed = 0;
	}
	
	public void Update () {
		spinTime = Maths.AccelerateTowards(spinTime, spinTimeTarget, ref spinTimeVelocity, 0.025f, 0.025f);
		// The clip time is the negated turn count, so a growing spinTime plays the spin backward.
		spin.normalizedTime = -spinTime;
	}
	
	/// <summary>
	/// Moves the target forward to the next half turn: 1.7 goes to 2.5 and 1.3 goes to 1.5. The
	/// side methods aim at .25 and .75 the same way, and Back aims at whole turns.
	/// </summary>
	public void Front () {
		if (Mathf.Repeat(spinTime, 1) > 0.5f) {
			spinTimeTarget = (int)spinTime+1+0.5f;
		} else {
			spinTimeTarget = (int)spinTime+0.5f;
		}
	}
	
	public void Back () {
		if (Mathf.Repeat(spinTime, 1) > 0) {
			spinTimeTarget = (int)spinTime+1;
		} else {
			spinTimeTarget = (int)spinTime;
		}
	}
	
	public void JunebugSide () {
		if (Mathf.Repeat(spinTime, 1) > 0.25f) {
			spinTimeTarget = (int)spinTime+1+0.25f;
		} else {
			spinTimeTarget = (int)spinTime+0.25f;
		}
	}
	
	public void JohnnySide () {
		if (Mathf.Repeat(spinTime, 1) > 0.75f) {
			spinTimeTarget = (int)spinTime+1+0.75f;
		} else {
			spinTimeTarget = (int)spinTime+0.75f;
		}
	}
	
	/// <summary>
	/// An omitted or negative time keeps the current target, and the spin jumps there without
	/// easing.
	/// </summary>
	public void Snap (float time = -1f) {
		if (time >= 0) {
			spinTimeTarget = time;
		}
		spinTime = spinTimeTarget;
		spin.normalizedTime = -spinTime;
	}
	
	public void QuarterTurn () {
		spinTimeTarget += 0.25f;
	}
}
