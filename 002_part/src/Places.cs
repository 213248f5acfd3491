using UnityEngine;
using System;

/// <summary>
/// Named places of the loaded scene: empty marker objects placed where characters stand or go.
/// Places.t["Name"] is the marker's Transform, P its position and R its rotation. A name with no
/// active object in the scene throws, naming the place.
/// </summary>
public static class Places
{
	public static readonly PlaceTable t = new PlaceTable();

	public static Vector3 P(string name)
	{
		return t[name].position;
	}

	public static Quaternion R(string name)
	{
		return t[name].rotation;
	}

	/// <summary>
	/// Looks places up by object name each time, so it always answers for the scene now loaded.
	/// </summary>
	public class PlaceTable
	{
		public Transform this[string name]
		{
			get
			{
				GameObject place = GameObject.Find(name);
				if (place == null) {
					throw new Exception("No place named " + name + " in this scene.");
				}
				return place.transform;
			}
		}
	}
}
