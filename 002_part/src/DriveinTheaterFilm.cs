/*
 * Cycles the drive-in film through a list of cutscene objects. One is active at a time, shown for
 * its timeout in seconds, and its luminance goes to DriveinTheaterLighting, which flickers the
 * active scene's material. EndFilm replaces the loop with the fourth cutscene and disables the
 * component.
 */
using UnityEngine;

[System.Serializable]
public class DriveinTheaterCutscene
{
	public GameObject gameObject;
	public float timeout = 1f;
	public float luminance = 1f;
}

public class DriveinTheaterFilm : MonoBehaviour
{
	public static DriveinTheaterFilm main;

	public DriveinTheaterCutscene[] cutscenes;

	[HideInInspector]
	public int cursor;
	[HideInInspector]
	public DriveinTheaterCutscene currentScene;

	protected float timeout;

	public void Awake()
	{
		if (!main)
			main = this;
	}

	public void Start()
	{
		cursor = 0;
		foreach (DriveinTheaterCutscene cutscene in cutscenes)
		{
			cutscene.gameObject.SetActive (false);
		}
		// Needs at least one cutscene; EndFilm needs at least four.
		currentScene = cutscenes [0];
		currentScene.gameObject.SetActive (true);
		DriveinTheaterLighting.main.sceneLuminance = currentScene.luminance;
		timeout = currentScene.timeout;
	}

	public void Update()
	{
		timeout = Mathf.MoveTowards (timeout, 0f, Time.deltaTime);
		if (timeout == 0f)
		{
			currentScene.gameObject.SetActive (false);
			// Wraps after the last scene: with five cutscenes, cursor 4 goes back to 0.
			cursor = (cursor + 1) % cutscenes.Length;
			currentScene = cutscenes [cursor];
			currentScene.gameObject.SetActive (true);
			DriveinTheaterLighting.main.sceneLuminance = currentScene.luminance;
			timeout = currentScene.timeout;
		}
	}

	public void EndFilm()
	{
		currentScene.gameObject.SetActive (false);
		currentScene = cutscenes [3];
		currentScene.gameObject.SetActive (true);
		enabled = false;
	}
}
