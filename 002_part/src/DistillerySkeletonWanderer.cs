using UnityEngine;

[System.Serializable]
public class DistillerySkeletonSpot {
	public Transform location;
	public Vector2 waitRange = Vector2.zero;
	
	[HideInInspector]
	public int index = 0;
}

/// <summary>
/// Waits at a spot, then asks the CharacterManager to walk to the next one; timeout only counts
/// down while standing still.
/// </summary>
public class DistillerySkeletonWanderer : MonoBehaviour {
	
	// Individual locations in the level for this skeleton to move to
	public bool randomlyMoveBetweenSpots;
	public DistillerySkeletonSpot[] spots;
	
	[HideInInspector]
	public DistillerySkeletonSpot currentSpot;
	
	[HideInInspector]
	public bool isMoving;
	
	protected Renderer subRenderer;
	
	protected CharacterManager manager;
	
	// Time to wait before moving
	protected float timeout = 0;
	
	public void Start () {
		// Cache the sub-renderer
		subRenderer = transform.Find("SkeletonSolid").GetComponent<Renderer>();
		
		manager = GetComponent<CharacterManager>();
		
		// Give each spot an index
		int index = 0;
		foreach (DistillerySkeletonSpot spot in spots) {
			spot.index = index++;
		}
		
		// Initialise the spot to be the last
		if (spots.Length > 0) currentSpot = spots[spots.Length-1];
	}
	
	/// <summary>
	/// Returns null with no spots; random mode never returns the current spot, in-order mode wraps,
	/// e.g. index 2 of 3 goes to 0.
	/// </summary>
	public DistillerySkeletonSpot GetNextSpot () {
		if (spots.Length == 0) return null;
		if (spots.Length == 1) return spots[0];

		if (randomlyMoveBetweenSpots) {
			int index;
			// Ends because at least two spots exist, so some other index is always drawn.
			while (true) {
				index = (int)(Random.value * spots.Length);
				
				if (index != currentSpot.index) {
					return spots[index];
				}
			}
		} else {
			// Return the story path
			return spots[(currentSpot.index+1)%spots.Length];
		}
	}
	
	public void Update () {
		if (!isMoving) {
			// Update timout
			timeout = Mathf.MoveTowards(timeout, 0, Time.deltaTime);
			
			if (timeout == 0) {
				
				// Pick a new spot to move to
				currentSpot = GetNextSpot();
				
				if (currentSpot != null) {
					// Move to the next spot
					manager.MoveTo(currentSpot.location, OnReachedSpot);
					isMoving = true;
				}
			}
		}
	}
	
	public void OnReachedSpot () {
		// Reset for wait
		isMoving = false;
		// A zero waitRange means leaving again on the next frame.
		timeout = Mathf.Lerp(currentSpot.waitRange.x, currentSpot.waitRange.y, Random.value);
	}
}
