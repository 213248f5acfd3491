using UnityEngine;

/// <summary>
/// An enum for what Culling mode the elevator is in
/// </summary>
public enum ElkhornMineCullMode
{
    /// <summary>
    /// Show is zero, so an unset cull mode defaults to showing the track and ghost.
    /// </summary>
    Show,    //track and ghost are shown
    Hide     //both are hidden
}

/// <summary>
/// An enum for the possible types of ghosts in the mine, determines which prefab is instantiated.
/// </summary>
public enum ElkhornMineGhostType
{
  /// <summary>
  /// Default is zero, so an unassigned ghost type picks the generic ghost.
  /// </summary>
  Default,      //A generic ghost from the first playthrough, just looking
  Observer,     //A ghost used by the shuttle showing to the Start Location
  Walker,       //A walker from the most recent playthrough, walking in their last location/animation
}
