/*
 * Adds developer-console commands for testing the bureau scene. Awake registers aliases that map
 * short names to this component's methods. The methods fire named events, fade the shared lighting
 * blend, move the party to an elevator floor, switch a desk worker's watching, or reset the
 * elevator. A DeveloperConsole must be on the same object, because AddAlias writes into its alias
 * list.
 */
using UnityEngine;
using System.Collections;

public class BureauConsoleShortcuts : MonoBehaviour
{
	private DeveloperConsole console;

	public void Awake()
	{
		// Fetched before any AddAlias call, since each alias goes into this console's list.
		console = GetComponent<DeveloperConsole>();

		AddAlias("TriggerEvent", "_Console.BureauConsoleShortcuts.TriggerEvent");
		AddAlias("ToggleLights", "_Console.BureauConsoleShortcuts.ToggleLights");
		AddAlias("JumpToFloor", "_Console.BureauConsoleShortcuts.JumpToFloor");
		AddAlias("ResetElevator", "_Console.BureauConsoleShortcuts.ResetElevator");
		AddAlias("LulaWatch", "_Console.BureauConsoleShortcuts.LulaWatch");
		AddAlias("LulaUnwatch", "_Console.BureauConsoleShortcuts.LulaUnwatch");
		AddAlias("EnterReceptionist", "_Console.BureauConsoleShortcuts.EnterReceptionist");
		AddAlias("ExitReceptionist", "_Console.BureauConsoleShortcuts.ExitReceptionist");
		AddAlias("EnterMusician", "_Console.BureauConsoleShortcuts.EnterMusician");
		AddAlias("ExitMusician", "_Console.BureauConsoleShortcuts.ExitMusician");
		AddAlias("ActivateTV", "_Console.BureauConsoleShortcuts.ActivateTV");
		AddAlias("OrganChordChange", "_Console.BureauConsoleShortcuts.OrganChordChange");
	}	

	private void AddAlias(string aliasName, string aliasValue)
	{
		DeveloperConsoleAlias alias = new DeveloperConsoleAlias();
		alias.aliasName = aliasName;
		alias.aliasValue = aliasValue;
		console.aliasList.Add(alias);
	}		

	public void TriggerEvent(string name)
	{
		EventManager.TriggerEvent(name);
	}

	public void ToggleLights()
	{
		// A blend of exactly 0 fades the lights down; any other value, including one mid-fade,
		// runs LightsUp, which starts from full blend.
		if(BureauLighting.main.blend == 0)
		{
			StartCoroutine(LightsDown());
		}
		else
		{
			StartCoroutine(LightsUp());
		}
	}	

	public void JumpToFloor(string floor)
	{
		EventManager.TriggerEvent("activate-elevator");

		// state

		int i = 0;
		// int.Parse throws on text that is not a whole number; in-range text is then clamped
		// below, so "7" becomes floor 5 and "-2" becomes 0.
		int j = int.Parse(floor);

		CharacterManager leader = transform.Find("/Conway").GetComponent<CharacterManager>();
		CharacterManager[] party = CharacterCompanion.GetParty(leader);

		Transform[] depositPositions = new Transform[6];
		Transform[] collectPositions = new Transform[6];

		Transform cameraRig = transform.Find("/CameraRig");
		Transform buttonsRig = transform.Find("/BureauElevatorInteraction");
		BureauElevatorInteraction buttons = buttonsRig.GetComponent<BureauElevatorInteraction>();

		if(j < 0)
		{
			j = 0;
		}	
		else
		if(j > 5)
		{
			j = 5;
		}

		depositPositions[0] = transform.Find("/BureauElevatorCab/DepositPosition1");
		depositPositions[1] = transform.Find("/BureauElevatorCab/DepositPosition2");
		depositPositions[2] = transform.Find("/BureauElevatorCab/DepositPosition3");
		depositPositions[3] = transform.Find("/BureauElevatorCab/DepositPosition4");
		depositPositions[4] = transform.Find("/BureauElevatorCab/DepositPosition5");
		depositPositions[5] = transform.Find("/BureauElevatorCab/DepositPosition6");

		collectPositions[0] = transform.Find("/Bureau/ElevatorDoor1");
		collectPositions[1] = transform.Find("/Bureau/ElevatorDoor2");
		collectPositions[2] = transform.Find("/Bureau/ElevatorDoor3");
		collectPositions[3] = transform.Find("/Bureau/ElevatorDoor4");
		collectPositions[4] = transform.Find("/Bureau/ElevatorDoor5");
		collectPositions[5] = transform.Find("/Bureau/ElevatorDoor6");

		Vector3 position;

		// Party member i takes deposit slot i in the cab, keeping that slot's x, z and facing but
		// taking the target floor door's height.
		foreach(CharacterManager companion in party)
		{
			position = depositPositions[i].position;
			position.y = collectPositions[j].position.y;

			// The nav agent is off while the transform is set and then turned back on, so it
			// restarts at the new spot.
			companion.agent.enabled = false;
			companion.transform.position = position;
			companion.transform.rotation = depositPositions[i].rotation;
			companion.agent.enabled = true;

			i++;
		}

		// The camera rig and the button rig keep their horizontal position and only move to the
		// floor's elevation.
		position = cameraRig.position;
		position.y = collectPositions[j].position.y;
		cameraRig.position = position;

		position = buttonsRig.position;
		position.y = collectPositions[j].position.y;
		buttonsRig.position = position;

		// The button rig is told the new floor, then refreshes its call actions and nav targets,
		// and the camera snaps so no glide is seen.
		buttons.targetFloor = j;
		buttons.SetCallActions();
		buttons.SetNavTargeting();

		transform.Find("/CameraRig/Actor").GetComponent<CameraActor>().SnapToTarget();
	}	

	public IEnumerator LightsDown()
	{
		float time = 0;

		while(true)
		{
			// At half a unit per second the blend goes from 0 to 1 in about two seconds.
			time += Time.deltaTime * 0.5f;
			BureauLighting.main.blend = Mathf.Clamp01(time);

			if(time >= 1)
			{
				break;
			}
			yield return null;			
		}
	}	

	public IEnumerator LightsUp()
	{
		float time = 0;

		while(true)
		{
			time += Time.deltaTime * 0.5f;
			// Counts down from 1 whatever the current blend is, also over about two seconds.
			BureauLighting.main.blend = Mathf.Clamp01(1.0f - time);

			if(time >= 1)
			{
				break;
			}
			yield return null;			
		}
	}	

	public void LulaWatch()
	{
		BureauWorker worker = transform.Find("/BureauDeskWorkerLula").GetComponent<BureauWorker>();
		CharacterManager conway = transform.Find("/Conway").GetComponent<CharacterManager>();

		// Manual is set before Watch, then Unwatch runs before manual is cleared; the two
		// shortcuts keep this order.
		worker.manual = true;
		worker.Watch(conway.focus);
	}

	public void LulaUnwatch()
	{
		BureauWorker worker = transform.Find("/BureauDeskWorkerLula").GetComponent<BureauWorker>();

		worker.Unwatch();
		worker.manual = false;
	}

	public void EnterReceptionist()
	{
		EventManager.TriggerEvent("receptionist-enter");
	}

	public void ExitReceptionist()
	{
		EventManager.TriggerEvent("receptionist-exit");
	}

	public void EnterMusician()
	{
		EventManager.TriggerEvent("musician-enter");
	}

	public void ExitMusician()
	{
		EventManager.TriggerEvent("musician-exit");
	}

	public void ActivateTV()
	{
		// The game variable is written before the event fires, so listeners see the receptionist
		// talk as already done.
		GameStateManager.main.SetGameVar("two:bureau-intro-talked-to-receptionist", "true", true);
		EventManager.TriggerEvent("tv-on");
	}

	public void OrganChordChange()
	{
		EventManager.TriggerEvent("organ-chord-change");
	}

	public void ResetElevator()
	{
		BureauElevator.main.Reset();
	}
}
