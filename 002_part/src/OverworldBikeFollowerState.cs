using UnityEngine;

/// <summary>
/// An enum for what state the bike follower is in, whether standing still,
/// riding forwards, or accelerating.
/// </summary>
public enum OverworldBikeFollowerState
{
    /// <summary>
    /// Leading is zero, so an unassigned follower state reads as Leading.
    /// </summary>
    Leading,
    Idling,
    Following
}
