/*
 * Registers developer console aliases that map short names to methods of this component, and
 * implements those methods. They raise an arbitrary event, toggle line-topology outline meshes,
 * and move the player party to named root objects. Every JumpTo method finds its target by
 * absolute path and passes it to JumpToTransform. JumpToTransform places the party, picks the
 * upper or lower camera setup by height and snaps the camera rig. Museum.Start reaches JumpToUpper
 * through the static main, so this Awake must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MuseumConsoleShortcuts : MonoBehaviour
{
	private DeveloperConsole console;
	
	/// <summary>
	/// Set unconditionally in Awake, so the last instance to wake wins, unlike the first-wins
	/// pattern in the other scripts.
	/// </summary>
	public static MuseumConsoleShortcuts main;
	
	public void Awake()
	{
		main = this;
		
		// AddAlias writes into this console's aliasList, so a DeveloperConsole must be on the same
		// object.
		console = GetComponent<DeveloperConsole>();
		// Each value names a method below after the prefix "_Console.MuseumConsoleShortcuts."; a
		// new shortcut needs both a method and a matching alias here.
		AddAlias("TriggerEvent", "_Console.MuseumConsoleShortcuts.TriggerEvent");
		
		AddAlias("ToggleOutlines", "_Console.MuseumConsoleShortcuts.ToggleOutlines");
		
		AddAlias("JumpToEntrance", "_Console.MuseumConsoleShortcuts.JumpToEntrance");
		AddAlias("JumpToUpper", "_Console.MuseumConsoleShortcuts.JumpToUpper");
		AddAlias("JumpToLower", "_Console.MuseumConsoleShortcuts.JumpToLower");
		AddAlias("JumpToInformationDesk", "_Console.MuseumConsoleShortcuts.JumpToInformationDesk");
		AddAlias("JumpToJulianPickup", "_Console.MuseumConsoleShortcuts.JumpToJulianPickup");
		AddAlias("JulianPickup", "_Console.MuseumConsoleShortcuts.JulianPickup");
		
		AddAlias("JumpToConstructionTrailer", "_Console.MuseumConsoleShortcuts.JumpToConstructionTrailer");
		AddAlias("JumpToHouseboat", "_Console.MuseumConsoleShortcuts.JumpToHouseboat");
		AddAlias("JumpToOverpass", "_Console.MuseumConsoleShortcuts.JumpToOverpass");
		AddAlias("JumpToCabin", "_Console.MuseumConsoleShortcuts.JumpToCabin");
		AddAlias("JumpToStormShelter", "_Console.MuseumConsoleShortcuts.JumpToStormShelter");
		AddAlias("JumpToCamper", "_Console.MuseumConsoleShortcuts.JumpToCamper");
		AddAlias("JumpToTent", "_Console.MuseumConsoleShortcuts.JumpToTent");
		AddAlias("JumpToStable", "_Console.MuseumConsoleShortcuts.JumpToStable");
		AddAlias("JumpToDoghouse", "_Console.MuseumConsoleShortcuts.JumpToDoghouse");
		AddAlias("JumpToChickenCoup", "_Console.MuseumConsoleShortcuts.JumpToChickenCoup");
		AddAlias("JumpToBirdcage", "_Console.MuseumConsoleShortcuts.JumpToBirdcage");
		AddAlias("JumpToHardwareStore", "_Console.MuseumConsoleShortcuts.JumpToHardwareStore");
		AddAlias("JumpToCountryHome1", "_Console.MuseumConsoleShortcuts.JumpToCountryHome1");
		AddAlias("JumpToCountryHome2", "_Console.MuseumConsoleShortcuts.JumpToCountryHome2");
		AddAlias("JumpToFarmhouse", "_Console.MuseumConsoleShortcuts.JumpToFarmhouse");
		AddAlias("JumpToGreenhouse", "_Console.MuseumConsoleShortcuts.JumpToGreenhouse");
		AddAlias("JumpToSailboat", "_Console.MuseumConsoleShortcuts.JumpToSailboat");
		AddAlias("JumpToDymaxion", "_Console.MuseumConsoleShortcuts.JumpToDymaxion");
	}
	
	private void AddAlias(string aliasName, string aliasValue)
	{
		// Aliases are appended with no check for duplicates.
		DeveloperConsoleAlias a = new DeveloperConsoleAlias();
		a.aliasName = aliasName;
		a.aliasValue = aliasValue;
		
		console.aliasList.Add(a);
	}
	
	public void TriggerEvent(string name)
	{
		EventManager.TriggerEvent(name);
	}
	
	public void ToggleOutlines()
	{
		Transform t;
		List<MeshFilter> outlines = new List<MeshFilter>();
		
		// A leading "/" makes Find search from the scene root instead of under this transform; any
		// root that is missing is skipped.
		t = transform.Find("/MuseumLower");
		if(t != null) {
			// Passing true includes inactive children, so outlines switched off earlier can be
			// switched back on.
			outlines.AddRange(t.GetComponentsInChildren<MeshFilter>(true));
		}
		
		t = transform.Find("/MuseumUpper");
		if(t != null) {
			outlines.AddRange(t.GetComponentsInChildren<MeshFilter>(true));
		}
		
		t = transform.Find("/MuseumElevator");
		if(t != null) {
			outlines.AddRange(t.GetComponentsInChildren<MeshFilter>(true));
		}
		
		foreach(MeshFilter mf in outlines) {
			// Only submesh 0 is tested; a mesh whose first submesh is drawn as lines counts as an
			// outline and has its active state flipped.
			if(mf.mesh.GetTopology(0) == MeshTopology.Lines) {
				mf.gameObject.SetActive(!mf.gameObject.activeSelf);
			}
		}
	}
	
	public void JumpToTransform(Transform t)
	{
		// Requires a root object named "Conway" that has a CharacterManager.
		CharacterManager conway = transform.Find("/Conway").GetComponent<CharacterManager>();
		CharacterManager[] party = CharacterCompanion.GetParty(conway);
		
		conway.SnapTo(t, true);
		// Party members go 0, 2, 4 … units behind t along its forward axis, so the first one
		// shares t's position.
		int i = 0;
		
		foreach(CharacterManager character in party) {
			// The agent is turned off around the direct position write and back on afterwards, so
			// it starts from the new spot.
			character.agent.enabled = false;
			character.transform.position = t.position - t.forward * i * 2.0f;
			character.transform.rotation = t.rotation;
			character.agent.enabled = true;
			i++;
		}
		
		// Height decides the floor: y 25 selects SetUpper, while y 20 or below selects SetLower.
		if(t.position.y > 20.0f) {
			MuseumCameraRig.main.SetUpper();
		} else {
			MuseumCameraRig.main.SetLower();
		}
		
		// The floor is set up first, so the elevator and the Top weight are already in place when
		// the rig snaps.
		MuseumCameraRig.main.SnapTo(t);
	}
	
	public void JumpToEntrance()
	{
		// The target name must match a root object exactly.
		JumpToTransform(transform.Find("/_JumpEntrance"));
	}
	
	public void JumpToUpper()
	{
		JumpToTransform(transform.Find("/_JumpUpperElevator"));
	}
	
	public void JumpToLower()
	{
		JumpToTransform(transform.Find("/_JumpLowerElevator"));
	}
	
	public void JumpToInformationDesk()
	{
		JumpToTransform(transform.Find("/_JumpInformationDesk"));
	}
	
	public void JumpToConstructionTrailer()
	{
		JumpToTransform(transform.Find("/ActorConstructionTrailerLabelStand"));
	}
	
	public void JumpToHouseboat()
	{
		JumpToTransform(transform.Find("/ActorHouseboatLabelStand"));
	}
	
	public void JumpToOverpass()
	{
		JumpToTransform(transform.Find("/ActorOverpassLabelStand"));
	}
	
	public void JumpToCabin()
	{
		JumpToTransform(transform.Find("/ActorCabin1LabelStand"));
	}
	
	public void JumpToStormShelter()
	{
		JumpToTransform(transform.Find("/ActorStormShelterLabelStand"));
	}
	
	public void JumpToCamper()
	{
		JumpToTransform(transform.Find("/ActorCamperLabelStand"));
	}
	
	public void JumpToTent()
	{
		JumpToTransform(transform.Find("/ActorTentLabelStand"));
	}
	
	public void JumpToStable()
	{
		JumpToTransform(transform.Find("/ActorStableLabelStand"));
	}
	
	public void JumpToDoghouse()
	{
		JumpToTransform(transform.Find("/ActorDoghouseLabelStand"));
	}
	
	public void JumpToChickenCoup()
	{
		JumpToTransform(transform.Find("/ActorChickenCoupLabelStand"));
	}
	
	public void JumpToBirdcage()
	{
		JumpToTransform(transform.Find("/ActorBirdcageLabelStand"));
	}
	
	public void JumpToHardwareStore()
	{
		JumpToTransform(transform.Find("/ActorHardwareStoreLabelStand"));
	}
	
	public void JumpToCountryHome1()
	{
		JumpToTransform(transform.Find("/ActorCountryHome1LabelStand"));
	}
	
	public void JumpToCountryHome2()
	{
		JumpToTransform(transform.Find("/ActorCountryHome2LabelStand"));
	}
	
	public void JumpToFarmhouse()
	{
		JumpToTransform(transform.Find("/ActorFarmhouseLabelStand"));
	}
	
	public void JumpToGreenhouse()
	{
		JumpToTransform(transform.Find("/ActorGreenhouseLabelStand"));
	}
	
	public void JumpToSailboat()
	{
		JumpToTransform(transform.Find("/ActorSailboatLabelStand"));
	}
	
	public void JumpToDymaxion()
	{
		JumpToTransform(transform.Find("/ActorDymaxionLabelStand"));
	}
	
	public void JumpToJulianPickup()
	{
		JumpToTransform(transform.Find("/_JumpJulianPickup"));
	}
	
	public void JulianPickup()
	{
		// Raises the event without moving anyone.
		EventManager.TriggerEvent("julian-pickup");
	}
}
