/*
 * A start-up menu loads or creates the save, then draws three buttons each GUI pass: Continue goes
 * to the saved scene, Restart resets the current act's save data and reloads, Quit exits. Any
 * choice clears showGUI so the menu stops drawing.
 */
using UnityEngine;

public class InitialSaveGameSelection : MonoBehaviour
{
	public static InitialSaveGameSelection main;
	public Font font;
	public Texture2D transparentTexture;
	private GUIStyle titleStyle;
	private GUIStyle optionStyle;
	public bool showGUI = true;

	/// <summary>
	/// Styles are built once here so OnGUI, which runs several times a frame, does not rebuild
	/// them; options turn a different colour on hover.
	/// </summary>
	void Awake()
	{
		main = this;
		optionStyle = new GUIStyle();
		optionStyle.font = font;
		optionStyle.alignment = TextAnchor.MiddleCenter;
		optionStyle.normal = new GUIStyleState();
		optionStyle.normal.textColor = new Color(0.87f, 0.67f, 0.27f, 1);
		optionStyle.normal.background = transparentTexture;
		optionStyle.hover = new GUIStyleState();
		optionStyle.hover.textColor = new Color(0, 1, 0.53f, 1);
		optionStyle.hover.background = transparentTexture;
		titleStyle = new GUIStyle();
		titleStyle.font = font;
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.normal = new GUIStyleState();
		titleStyle.normal.textColor = new Color(1, 1, 1, 1);
		titleStyle.normal.background = transparentTexture;
	}

	void Start()
	{
		SaveGame.LoadOrCreateSaveGame();
	}

	void OnGUI()
	{
		if (!showGUI) return;

		// The menu starts 128 pixels down and fills the rest; on a 1080-pixel screen it is 952
		// high.
		int menuHeight = 128;

		GUILayout.BeginArea(new Rect(0, menuHeight, Screen.width, Screen.height - menuHeight));

		GUILayout.BeginVertical();

		if (GUILayout.Button("Continue game", optionStyle))
		{

			// Cleared first so the menu is not drawn again while the scene loads.
			showGUI = false;

			// The saved scene name is compared with the act's overworld scene to choose
			// LoadOverworld or a direct travel.
			string target = GameStateManager.main.GetGameVar("current-scene-name").ToString();

			if (target == GameStateManager.main.currentActData.overworldSceneName)
			{
				SceneChangeManager.main.LoadOverworld();
			}
			else
			{
				SceneChangeManager.main.TravelToScene(target, false, true, true);
			}
		}

		// Empty labels act as spacers between the buttons.
		GUILayout.Label(string.Empty, titleStyle);

		if (GUILayout.Button("Restart Act I", optionStyle))
		{
			showGUI = false;
			// The reset comes before Save so the cleared state is written, and current-scene-name
			// is read only after both.
			GlobalPersistentState.Get().saveGame.ResetSaveDataForAct(GameStateManager.main.currentActData.actName);

			GameStateManager.main.Save();
			SceneChangeManager.main.TravelToScene(GameStateManager.main.GetGameVar("current-scene-name").ToString(), false, true, true);
		}

		GUILayout.Label(string.Empty, titleStyle);

		if (GUILayout.Button("Quit", optionStyle))
		{
			showGUI = false;
			Application.Quit();
		}

		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}
}
