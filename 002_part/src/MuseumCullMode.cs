using UnityEngine;
/// <summary>
/// An enum for what Culling mode the museum is in
/// </summary>
public enum MuseumCullMode
{
    /// <summary>
    /// Show is zero, so an unset cull mode draws the walls and building.
    /// </summary>
    Show,   //walls and building are drawn
    Hide    //walls and building are hidden
}
