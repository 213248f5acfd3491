using UnityEngine;

/// <summary>A NextGen callback.</summary>
public delegate void OVRCallback();
/// <summary>A NextGen callback.</summary>
public delegate void OVRCallback<T>(T arg1);

/// <summary>A NextGen callback.</summary>
public delegate void OVRCallback<T, U>(T arg1, U arg2);

/// <summary>A NextGen callback.</summary>
public delegate void OVRCallback<T, U, V>(T arg1, U arg2, V arg3);
