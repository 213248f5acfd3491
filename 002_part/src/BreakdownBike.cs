/*
 * Controls the breakdown motorcycle rig. It parks the parent far below the scene at start, lifts
 * it to ground level for the drive-by or pull-up clip, and jitters the body along z.
 */
using UnityEngine;
using System.Collections;

public class BreakdownBike : MonoBehaviour {
	public static BreakdownBike main;
	
	public Transform body; // don't shake everything
	public CharacterManager hound;
	public Transform houndStand;
	public Transform houndStandJohnny;

	protected Noise1 noise1;
	protected Animation animation_;
	
	public void Awake () {
		if (!main) {
			main = this;
		}
	}
	
	public void Start () {
		noise1 = new Noise1(2);
		noise1.samples[0] = 0;
		noise1.samples[1] = 1;

		animation_ = transform.parent.GetComponent<Animation>();
		hound.MoveTo(houndStand);
		var pos = transform.parent.position;
		// The rig stays at y -100, out of sight, until DriveBy or PullUp sets y back to 0.
		pos.y = -100;
		transform.parent.position = pos;
	}
	
	public void LateUpdate () {
		float nz = (noise1.Linear(Time.time*8f)*2f-1f)*0.01f;
		body.localPosition = new Vector3(0, 0, nz);
	}
	
	public void DriveBy () {
		// The global albedo is 0 for the drive-by and 1 for the pull-up, and every shader that
		// reads _BreakdownBikeAlbedo sees the change.
		Shader.SetGlobalFloat("_BreakdownBikeAlbedo", 0);
		animation_.Play("BreakdownDriveBy");
		var pos = transform.parent.position;
		pos.y = 0;
		transform.parent.position = pos;
	}
	
	public void PullUp () {
		Shader.SetGlobalFloat("_BreakdownBikeAlbedo", 1);
		animation_.Play("BreakdownPullUp");
		StartCoroutine(PullUpCoroutine());
		var pos = transform.parent.position;
		pos.y = 0;
		transform.parent.position = pos;
	}
	
	public IEnumerator PullUpCoroutine () {
		// Seven seconds after the pull-up, Junebug dismounts and the hound moves to the Johnny
		// stand.
		yield return new WaitForSeconds(7);
		BreakdownJunebug.main.Dismount();
		hound.MoveTo(houndStandJohnny);
	}
}
