using UnityEngine;

/// <summary>
/// Shows lines from whichever dialog zone the look ray hits. It advances one line each
/// dialogAdvanceDuration seconds while the gaze stays on that zone.
/// </summary>
public class RiftDialogDisplay : MonoBehaviour {

	public static RiftDialogDisplay main;
	
	public int sightLength = 500;
	public float dialogAdvanceDuration = 1.0f;

	public TextMesh textMesh;
	public GUIText debugCurrentZoneLabelText;
	public Transform lookOrigin;
	public LayerMask dialogZoneLayerMask;

	private RiftDialogZone currentDialogZone;

	private float dialogAdvanceTimer;

	void Awake () {
		main = this;
	}
	
	void Update () {
		RaycastHit hit;

		//Is the player looking at a valid dialog zone?
		if (Physics.Raycast(lookOrigin.position, lookOrigin.TransformDirection(Vector3.forward), out hit, sightLength, dialogZoneLayerMask)) {

			//Reset the advance timer if this is a new zone
			RiftDialogZone zone = hit.transform.gameObject.GetComponent<RiftDialogZone>();
            
			// Staying on the same zone keeps the timer running. A new zone shows its current line
			// unadvanced and restarts the timer.
			if (currentDialogZone != zone) {
				dialogAdvanceTimer = 0.0f;
				textMesh.text = zone.GetLine (false);	//Cause the first line to show immediately
				SwitchDialogZone(zone);
			}
		}
		
		//The player isn't looking at a valid dialog zone.
		else {
			// Clearing the zone means a later look back re-shows its current line without skipping
			// one.
			SwitchDialogZone(null);
		}
		
		//Process dialog zone
		if (currentDialogZone != null) {
			
			dialogAdvanceTimer += Time.deltaTime;
			
			if (dialogAdvanceTimer >= dialogAdvanceDuration) {
				textMesh.text = currentDialogZone.GetLine();
				dialogAdvanceTimer = 0.0f;
			}
		}
        else {
            // Blank whenever no zone is being looked at.
            textMesh.text = string.Empty;
        }
	}
	
	void SwitchDialogZone (RiftDialogZone zone) {
		currentDialogZone = zone;
		
		if (debugCurrentZoneLabelText != null) {
			if (zone == null) {
				debugCurrentZoneLabelText.text = "none";
			}
			else {
				debugCurrentZoneLabelText.text = zone.gameObject.name;
			}
		}
	}
}
