/*
 * One frame after Start, places the truck at the saved overworld location, then moves the marker,
 * the bike and the roadmap camera to it. The debug override or the overworld-location game
 * variable picks a named location, and the value breakdown reads a stored position instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OverworldLocationList : MonoBehaviour { 
	public Transform truck;
	public Transform bike;
	public List<OverworldLocation> locations;
	public bool overrideLocation;
	public string debugLocation;
	
	private Dictionary<string, Transform> locationMap;
		
	private void Start () {
		StartCoroutine(TimeUtils.DelayOneFrame(() => {
			
			locationMap = new Dictionary<string, Transform>();
			foreach(OverworldLocation overworldLocation in locations) {
				// Dictionary.Add throws on a repeated name and the lookup below throws on an
				// unlisted one, so names must be unique and each saved value must be listed or be
				// breakdown.
				locationMap.Add(overworldLocation.name, overworldLocation.transform);
			}
						
			string location;
			
			if(overrideLocation) location = debugLocation;
			else location = GameStateManager.main.GetGameVar("overworld-location").ToString();
			
			if(location == "breakdown") SetAfterBreakdownLocation();
			else truck.position = locationMap[location].position;
			
			Marker.main.Warp(truck.position);
			
			if(bike != null) {
				// The agent is disabled while the bike moves, so the position is set directly
				// rather than through the agent.
				bike.GetComponent<NavMeshAgent>().enabled = false;
				bike.position = truck.position;
				bike.GetComponent<NavMeshAgent>().enabled = true;
			}
			
			OverworldRoadmapCameraControl.main.SetPosition(truck.position);
		}));
	}
	
	private void SetAfterBreakdownLocation() {
		// Strips every | and splits at commas, so "|1.5,0,-3|" becomes (1.5, 0, -3).
		string breakdownPosition = GameStateManager.main.GetGameVar("breakdown-position").ToString().Replace("|", string.Empty);
		string[] vars = breakdownPosition.Split(","[0]);
		
		// Convert.ToSingle parses with the invariant culture, as OverworldTreeEvent writes the position.
		float x = Convert.ToSingle(vars[0], System.Globalization.CultureInfo.InvariantCulture);
		float y = Convert.ToSingle(vars[1], System.Globalization.CultureInfo.InvariantCulture);
		float z = Convert.ToSingle(vars[2], System.Globalization.CultureInfo.InvariantCulture);
		
		truck.position = new Vector3(x, y, z);
	}
}
