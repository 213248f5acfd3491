using UnityEngine;

/// <summary>
/// An enum to indicate the state of the mouse cursor in the scene.
/// </summary>
public enum MouseCursorState { Hide = 0, SystemCursor, GameCursor }
