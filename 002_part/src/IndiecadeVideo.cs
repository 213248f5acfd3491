/*
 * Drives a one-shot camera move. Over cameraDuration seconds, a progress value from 0 to 1 lerps
 * the field of view across cameraZoomRange and dollies the camera's local z from 0 to cameraDolly.
 * When progress reaches 1, the black cover is shown. An optional character is frozen and sent to a
 * target after characterWalkByTime. One second after start, all actors are suppressed and the lamp
 * is turned off.
 */
using System.Collections;

using UnityEngine;
public class IndiecadeVideo : MonoBehaviour
{
	public Transform black;
	public CharacterManager character;
	public Transform characterWalkTo;
	public float characterWalkByTime;
	public float cameraDuration = 60f;
	public Vector2 cameraZoomRange = Vector2.one;
	public float cameraDolly = 5;

	protected float cameraTime = 0;

	public void Start()
	{
		this.cameraTime = 0;
		this.black.renderer.enabled = false;
		if (this.character != null)
		{
			this.character.SetMobility(0);
			StartCoroutine(DelayedCharacterWalk());
		}
		StartCoroutine(TimeUtils.Delay(delegate { 
			Actor.suppressAll = true; 
			GasStationConway.main.LampOff();
		}, 1));
	}
	public void Update()
	{
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.SystemCursor;
		
		// MoveTowards stops at exactly 1, which lets the equality check below succeed; with
		// cameraDuration 60, progress grows by 1/60 per second.
		this.cameraTime = Mathf.MoveTowards(this.cameraTime, 1, Time.deltaTime / this.cameraDuration);
		Camera.main.fieldOfView = Mathf.Lerp(this.cameraZoomRange.x, this.cameraZoomRange.y, this.cameraTime);
		
		Camera.main.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(0, this.cameraDolly, this.cameraTime));

		if (this.cameraTime == 1)
		{
			this.black.renderer.enabled = true;
		}
	}
	public IEnumerator DelayedCharacterWalk()
	{
		yield return new WaitForSeconds(characterWalkByTime);
		character.MoveTo(characterWalkTo);
	}
}
