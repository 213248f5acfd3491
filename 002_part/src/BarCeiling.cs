/*
 * Holds every ceiling tile and one shared progress value, time, which other scripts read. Elevate
 * and Lower start animated transitions on all tiles, while Show and Hide snap both the tiles and
 * time to an end state. Tiles add themselves to the list in their own Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarCeiling : MonoBehaviour
{
	public static BarCeiling main;

	public float baseSpeed = 0.05f;
	public float baseSpeedGlobal = 0.025f;
	public float offsetFactor;
	public float randomOffsetFactor;

	public float minSpeedFactor = 1;
	public float maxSpeedFactor = 1.25f;

	public Transform origin;

	[HideInInspector]
	public List<BarCeilingTile> tiles;

	[HideInInspector]
	public bool elevated;

	[HideInInspector]
	public float time;
	protected float timeTarget;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}

	public void Update()
	{
		// At the default 0.025 per second, a full 0-to-1 transition takes 40 seconds.
		time = Mathf.MoveTowards(time, timeTarget, Time.deltaTime * baseSpeedGlobal);
	}

	public void Elevate()
	{
		foreach (BarCeilingTile tile in tiles)
		{
			tile.Elevate();
		}

		time = 0;
		timeTarget = 1;

		elevated = true;

		// Elevating also restarts BarSky's clock from zero.
		BarSky.main.time = 0;
	}

	public void Lower()
	{
		foreach (BarCeilingTile tile in tiles)
		{
			tile.Lower();
		}

		time = 1;
		timeTarget = 0;

		elevated = false;
	}

	public void Show()
	{
		foreach (BarCeilingTile tile in tiles)
		{
			tile.Show();
		}

		time = 0;
		timeTarget = 0;

		elevated = false;
	}

	public void Hide()
	{
		foreach (BarCeilingTile tile in tiles)
		{
			tile.Hide();
		}

		time = 1;
		timeTarget = 1;

		elevated = true;
	}
}
