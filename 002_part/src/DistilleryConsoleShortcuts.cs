/*
 * Registers developer-console aliases for raising events and for warping the party, and carries
 * out the warp. Awake stores the instance and adds each alias to the DeveloperConsole on the same
 * GameObject, which AddAlias relies on. WarpTo places Doolittle, Conway and Shannon around a
 * target transform. It then switches player control, the pew position, the camera actors and the
 * blocking state to match the level the target lies on.
 */
using UnityEngine;

public class DistilleryConsoleShortcuts : MonoBehaviour {	
	DeveloperConsole console;
	public static DistilleryConsoleShortcuts main;
	

	public void Awake() {
		main = this;
		console = GetComponent<DeveloperConsole>();
		
		AddAlias("TriggerEvent", "_Console.DistilleryConsoleShortcuts.TriggerEvent");
		
		AddAlias("WarpToCurch", "_Console.DistilleryConsoleShortcuts.WarpToChurch");
		AddAlias("WarpToAltar", "_Console.DistilleryConsoleShortcuts.WarpToAltar");
		AddAlias("WarpToShuttle", "_Console.DistilleryConsoleShortcuts.WarpToShuttle");
	}
	
	public void AddAlias(string aliasName, string aliasValue) {
		DeveloperConsoleAlias a = new DeveloperConsoleAlias();
		a.aliasName = aliasName;
		a.aliasValue = aliasValue;
		console.aliasList.Add(a);
	}
		
	public void WarpTo(Transform t) {
		CharacterManager shannonCM = transform.Find("/Shannon").GetComponent<CharacterManager>();
		CharacterManager conwayCM = transform.Find("/Conway").GetComponent<CharacterManager>();
		CharacterManager doolittleCM = transform.Find("/Doolittle").GetComponent<CharacterManager>();
		
		// Height alone picks the layout. Targets below y 30 get the underground setup with
		// Doolittle as the player, and anything at 30 or above gets the surface setup with Shannon
		// as the player.
		if(t.position.y < 30.0f) {
			// Church
			doolittleCM.SnapTo(t, true);
			// The companions stand two units behind the target and two to either side, facing the
			// same way. For example, a target at the origin facing +Z with right +X puts Conway at
			// (2,0,-2) and Shannon at (-2,0,-2).
			conwayCM.SnapTo(t.position - t.forward * 2.0f + t.right * 2.0f, t.forward, true);
			shannonCM.SnapTo(t.position - t.forward * 2.0f - t.right * 2.0f, t.forward, true);
			
			conwayCM.Follow(doolittleCM);
			shannonCM.Follow(doolittleCM);
			
			DistilleryBlocking.main.SetDoolittleAsPlayer();
			
			DistilleryPew.main.SnapToBottom();
			
			Marker.main.MoveToFollower();
			DistilleryCameraRig.main.shannonActor.enabled = false;
			DistilleryCameraRig.main.doolittleActor.enabled = true;
			
			DistilleryCameraRig.main.doolittleActor.SnapToPosition(t.position);
			
			CameraRig.main.Blend("Doolittle", 1.0f, 0.0f);
			CameraRig.main.Blend("Shannon", 0.0f, 0.0f);
			
			DistilleryBlocking.main.SetUndergroundState();
		} else {
			// Altar
			doolittleCM.SnapTo(transform.Find("/BlockingAltar"), true);
			// Doolittle is parked at the BlockingAltar object while Shannon takes the target. Her
			// previous follow is cleared, and Conway then trails her, two units behind and one
			// unit to her left.
			shannonCM.SnapTo(t, true);
			shannonCM.ClearFollow();
			conwayCM.SnapTo(t.position - t.forward * 2.0f - t.right, t.forward, true);
			conwayCM.Follow(shannonCM);

			DistilleryBlocking.main.SetShannonAsPlayer();
			
			DistilleryPew.main.SnapToTop();
			
			Marker.main.MoveToFollower();
			DistilleryCameraRig.main.doolittleActor.enabled = false;
			DistilleryCameraRig.main.shannonActor.enabled = true;
			
			DistilleryCameraRig.main.shannonActor.SnapToPosition(t.position);

			CameraRig.main.Blend("Doolittle", 0.0f, 0.0f);
			CameraRig.main.Blend("Shannon", 1.0f, 0.0f);
			
			DistilleryBlocking.main.SetSurfaceState();
		}
	}
	
	public void TriggerEvent(string name) {
		EventManager.TriggerEvent(name);
	}
	
	public void WarpToChurch() {
		WarpTo(transform.Find("/WarpChurch"));
	}
	
	public void WarpToAltar() {
		WarpTo(transform.Find("/WarpAltar"));
	}
	
	public void WarpToShuttle() {
		WarpTo(transform.Find("/WarpShuttle"));
	}
}
