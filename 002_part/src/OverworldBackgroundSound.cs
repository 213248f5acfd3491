using UnityEngine;

/// <summary>
/// An enum for indicating which sound the OverworldBackgroundSoundManager should start playing.
/// </summary>
public enum OverworldBackgroundSound { BusyHighway, CountryRoad }
