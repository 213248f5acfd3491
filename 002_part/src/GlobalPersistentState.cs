/*
 * Holds data that must outlive scene loads (the scene to load, the title texts and the active
 * SaveGame) on one object kept alive with DontDestroyOnLoad; Get creates it on demand.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalPersistentState : MonoBehaviour {

	public static GlobalPersistentState main;

	public Dictionary<string, string> buildSettings;
    public string sceneNameToLoad;
    public string headingText, subHeadingText;
    public bool showTitles;
    public SaveGame saveGame;

    public static GlobalPersistentState Get() {
		if (main == null) {
			GameObject gameObject = new GameObject ("_GlobalPersistentState");
			main = gameObject.AddComponent<GlobalPersistentState> ();
		}
		return main;
	}
	
	void Awake () {
		// A second copy destroys its own GameObject, so the first one stays registered.
		if (main != null && main != this){
			Destroy (gameObject);
			return;
		}
		main = this;
		DontDestroyOnLoad (gameObject);
    }
}
