/*
 * Central store and query point for game variables, which are held as strings and keyed
 * 'act:name', plus per-act scene data and display titles for scenes. Awake registers the single
 * instance, builds the act table and the scene-title map, then has SaveGame fill gameVariables
 * from the defaults XML and any save file. Other code reads and writes state through GetGameVar,
 * SetGameVar and CheckCondition, which prefix bare names with the current act's name. Save raises
 * 'pre-save' before the file is written. In gallery mode, Update watches for an idle mouse or a
 * held R key, then wipes the save and restarts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;

// singleton that manages game state logic; also keeps track of the number of the current scene

public class GameStateManager : MonoBehaviour
{
    /// <summary>
    /// LoadActData creates entries for ActOne, ActTwo, ActThree, LimitsAndDemonstrations and
    /// TheEntertainment only; ActFour and ActFive get no ActData.
    /// </summary>
    public enum Act { ActOne, ActTwo, ActThree, ActFour, ActFive, LimitsAndDemonstrations, TheEntertainment }
    
    /// <summary>
    /// Set in Awake; SaveGame and SceneChangeManager reach this manager only through this static
    /// field.
    /// </summary>
    public static GameStateManager main;

    /// <summary>
    /// Expected to hold &lt;act name&gt; elements containing &lt;variable name default&gt; entries;
    /// SaveGame.CreateEmptyGameState parses it and throws on a variable missing either attribute.
    /// </summary>
    public TextAsset gameVariablesXmlFile;
    /// <summary>
    /// Keys are qualified, such as 'one:scene-number'. The whole dictionary is replaced each time
    /// CreateEmptyGameState runs.
    /// </summary>
    public Dictionary<string, GameVariable> gameVariables;

    /// <summary>
    /// Read by GetSceneTitleForLevelName: spaces there become line breaks, underscores become
    /// spaces that keep words on one line, and a leading '$' means the title is read from the named
    /// game variable.
    /// </summary>
    public Dictionary<string, string> sceneNameMap;

    /// <summary>
    /// Update runs the idle and restart-key checks only while this is true.
    /// </summary>
    [HideInInspector]
    public bool galleryMode = false;

    /// <summary>
    /// Seconds without any mouse movement before a gallery reset.
    /// </summary>
    private float inactivityTimeout = 180f;
    /// <summary>
    /// Seconds that R must be held before a gallery reset.
    /// </summary>
    private float restartKeyTimeout = 2f;

    private float inactivityTimer = 0f;
    private float restartKeyTimer = 0f;

    private Vector3 lastMousePosition = Vector3.zero;

    /// <summary>
    /// Chosen in the inspector. LoadActData copies the matching entry into currentActData, whose
    /// actName is the prefix for unqualified variable names; an act with no entry makes that lookup
    /// throw KeyNotFoundException.
    /// </summary>
    public Act currentAct;

    [HideInInspector]
    public ActData currentActData;
    [HideInInspector]
    public Dictionary<Act, ActData> allActData;

    void Awake()
    {
        // The truth test uses Unity's object check, so a manager that was destroyed along with its
        // scene no longer counts, and the next scene's manager can register.
        if (main)
            throw new Exception("You should only have one GameStateManager component in a scene.");
        
        // Must come before SaveGame runs, because SaveGame reads gameVariablesXmlFile and fills
        // gameVariables through GameStateManager.main.
        main = this;

        // Act data must exist before SetupDebugState, whose unqualified SetGameVar calls are
        // prefixed with currentActData.actName.
        LoadActData();

        sceneNameMap = new Dictionary<string, string>() {
            { "GasStation",             "Equus Oils" },

            { "MarquezFarm",            "Márquez Farmhouse" },
            
            { "ElkhornValley",          "Elkhorn Valley" },
            { "ElkhornValleyIntro",     "Elkhorn Valley" },
            { "ElkhornValleyOutro",     "Elkhorn Valley" },

            { "ElkhornMinePortal",      "Elkhorn Mine" },
            { "ElkhornMine",            "Elkhorn Mine" },

            { "Bureau",                 "Bureau of Reclaimed Spaces" },

            { "Storage",                "Saint Thomas Church" },

            { "Museum",                 "Museum of Dwellings" },

            { "Forest",                 "A_Forest" },

            { "MuseumParking",          "Museum of Dwellings" },

            { "Xanadu",                 "Xanadu" },

            { "Hotmk",                  "Hall of_the Mountain King" },

            { "Breakdown",              "A_Tree" },

            { "TavernActThree",         "The Lower Depths" },
            { "Bar",                    "The Lower Depths" },
            { "Distillery",             "$distillery-scene-title" },
            { "BureauActThree",         "Bureau of Reclaimed Spaces" },
            { "GasStationActThree",     "Equus Oils" },
            { "StorageActThree",        "Random_Access Self_Storage" },
            { "ElkhornValleyOutroActThree", "Elkhorn Mine" },
        };
        
        // Rebuilds defaults, then either overlays the saved values or writes a fresh file, so
        // gameVariables is complete before any other component reads it.
        SaveGame.LoadOrCreateSaveGame();
        // Runs after loading, so any preset called inside it overwrites the values read from the
        // save file.
        SetupDebugState();
    }

    void Start()
    {
        // The event is raised through TimeUtils.DelayOneFrame, started as a coroutine, rather than
        // directly inside Start.
        StartCoroutine(TimeUtils.DelayOneFrame(delegate {
            EventManager.TriggerEvent("first-frame");
        }));
    }

	void Update ()
    {
        if (galleryMode)
            UpdateGalleryMode();
	}

    void UpdateGalleryMode()
    {
        // lastMousePosition holds the previous frame's position, so any change from it counts as
        // movement.
        if (Input.mousePosition == lastMousePosition)
            inactivityTimer += Time.deltaTime;
        else
            inactivityTimer = 0.0f;
        // Only mouse position counts as activity; key presses do not reset inactivityTimer.
        lastMousePosition = Input.mousePosition;
        if (inactivityTimer >= inactivityTimeout)
            GalleryModeReset();

        // Releasing R for even one frame sets the timer back to zero, so the 2 seconds must be one
        // continuous hold.
        if (Input.GetKey(KeyCode.R))
            restartKeyTimer += Time.deltaTime;
        else
            restartKeyTimer = 0.0f;
        if (restartKeyTimer >= restartKeyTimeout)
            GalleryModeReset();
    }

    /// <summary>
    /// Restores every variable to its default, overwrites the save file with those defaults, then
    /// loads InitialScene.
    /// </summary>
    void GalleryModeReset()
    {
        GlobalPersistentState.main.saveGame.CreateEmptyGameState();
        GlobalPersistentState.main.saveGame.WriteGameStateToSaveFile();
        Application.LoadLevel("InitialScene");
    }

    void LoadActData()
    {
        allActData = new Dictionary<Act, ActData>();

        allActData = new Dictionary<Act, ActData>();
        allActData[Act.ActOne] = new ActData();
        allActData[Act.ActOne].actName = "one";
        allActData[Act.ActOne].verboseActName = "Act I";
        allActData[Act.ActOne].firstSceneName = "GasStation";
        allActData[Act.ActOne].overworldSceneName = "Overworld";
        allActData[Act.ActOne].endingSceneName = "EndScene";

        allActData[Act.ActTwo] = new ActData();
        allActData[Act.ActTwo].actName = "two";
        allActData[Act.ActTwo].verboseActName = "Act II";
        allActData[Act.ActTwo].firstSceneName = "Bureau";
        allActData[Act.ActTwo].overworldSceneName = "OverworldActTwo";
        allActData[Act.ActTwo].underworldSceneName = "Underworld";
        allActData[Act.ActTwo].endingSceneName = "EndSceneActTwo";
        allActData[Act.ActTwo].showInitialTitles = false;

        allActData[Act.ActThree] = new ActData();
        allActData[Act.ActThree].actName = "three";
        allActData[Act.ActThree].verboseActName = "Act III";
        allActData[Act.ActThree].firstSceneName = "LysettesKitchen";
        allActData[Act.ActThree].overworldSceneName = "OverworldActThree";
        allActData[Act.ActThree].underworldSceneName = "UnderworldActThree";
        allActData[Act.ActThree].endingSceneName = "EndSceneActThree";
        allActData[Act.ActThree].showInitialTitles = false;

        allActData[Act.LimitsAndDemonstrations] = new ActData();
        allActData[Act.LimitsAndDemonstrations].actName = "limits-and-demonstrations";
        allActData[Act.LimitsAndDemonstrations].verboseActName = "Limits & Demonstrations";
        allActData[Act.LimitsAndDemonstrations].firstSceneName = "DemoRoomA";
        allActData[Act.LimitsAndDemonstrations].overworldSceneName = "Overworld";

        allActData[Act.TheEntertainment] = new ActData();
        allActData[Act.TheEntertainment].actName = "the-entertainment";
        allActData[Act.TheEntertainment].verboseActName = "The Entertainment";
        allActData[Act.TheEntertainment].firstSceneName = "LowerDepthsRift";
        allActData[Act.TheEntertainment].overworldSceneName = "Overworld";

        // Throws KeyNotFoundException when currentAct is ActFour or ActFive, since neither has an
        // entry above.
        currentActData = allActData[currentAct];
    }

    public void Save()
    {
        // Variables that 'pre-save' listeners set are included in the file, because the event is
        // raised before the write.
        EventManager.TriggerEvent("pre-save");
        GlobalPersistentState.Get().saveGame.WriteGameStateToSaveFile();
    }

	public static string ParseActName(string varName)
	{
		// Returns the text before the first colon, so 'one:scene-number' gives 'one'. A string
		// with no colon is returned whole.
		return varName.Split (new char[]{':'}) [0];
	}
	
	public static string ParseVarName(string varName)
	{
		// Returns the text between the first and second colons, so 'one:scene-number' gives
		// 'scene-number'. A string with no colon throws IndexOutOfRangeException.
		return varName.Split (new char[]{':'}) [1];
	}

    public string QualifyGameVarName(string varName)
    {
        // Any colon marks a name as already qualified. Otherwise, in act two, 'scene-number'
        // becomes 'two:scene-number'.
        if (varName.IndexOf(':') == -1)
            varName = currentActData.actName + ":" + varName;

        return varName;
    }
	
	/// <summary>
	/// For an unknown name this throws the plain Exception from ValidateGameVar instead of
	/// returning null; CheckCondition catches it to fall back to literal text.
	/// </summary>
	public GameVariable GetGameVar(string varName)
	{
        varName = QualifyGameVarName(varName);

        ValidateGameVar(varName);
		
        return gameVariables[varName];
    }

    public GameVariable SetGameVar(string varName, int value, bool validate = true)
    {
        // The integer is stored as its decimal string, such as 40 becoming '40'.
        return SetGameVar(varName, ""+value, validate);
    }

    public GameVariable SetGameVar(string varName, bool value, bool validate = true)
    {
        // Stores exactly 'true' or 'false', the only spelling that GameVariable.ToBoolean treats
        // as true.
        return SetGameVar(varName, value ? "true" : "false", validate);
    }

    /// <summary>
    /// With validate false an unknown name is created instead of throwing; this is how defaults and
    /// save files add their variables.
    /// </summary>
    public GameVariable SetGameVar(string varName, string value, bool validate = true)
    {
        varName = QualifyGameVarName(varName);

        if (validate)
        {
            ValidateGameVar (varName);
        }

        string newValue = value;

        if (gameVariables.ContainsKey(varName))
        {
            if (value.StartsWith("+"))
            {
                // Value can be incremented as "+1" - handle that.
                int increment = Convert.ToInt32(value.Replace("+", ""));
                newValue = "" + (gameVariables[varName].ToInteger() + increment);
            }
            else if (value.StartsWith("-"))
            {
                // Mirrors the '+' case: '-2' on a variable holding 5 stores '3'. Replace strips
                // every '-' from the string, and Convert.ToInt32 throws FormatException if the
                // rest is not an integer.
                int increment = Convert.ToInt32(value.Replace("-", ""));
                newValue = "" + (gameVariables[varName].ToInteger() - increment);
            }
        }

        // A name that reaches this point unknown, because validate was false, gets a fresh
        // GameVariable whose defaultValue stays null unless the caller sets it.
        if (!gameVariables.ContainsKey(varName)) {
            gameVariables[varName] = new GameVariable(); 
        }

        gameVariables[varName].stringValue = newValue;
        return gameVariables[varName];
    }

    /// <summary>
    /// Expects a key that is already qualified, as ResetSaveDataForAct passes. ValidateGameVar
    /// qualifies only its own copy, so the lookups below use varName exactly as given.
    /// </summary>
    public void ResetGameVarToDefault(string varName)
    {
        ValidateGameVar(varName);
        gameVariables[varName].stringValue = gameVariables[varName].defaultValue;
    }
	
	public void ValidateGameVar(string varName)
	{
        // Qualifies a local copy only; the caller's string is unchanged.
        varName = QualifyGameVarName(varName);

		if (!gameVariables.ContainsKey(varName))
        {
            throw new Exception("No such game variable '" + varName + "'.");
        }
	}

    public bool CheckCondition(string rawCondition)
    {
        // An empty or null condition counts as false.
        return CheckCondition(rawCondition, false);
    }

    /// <summary>
    /// Grammar, in the order it is tested: parts joined by '|' (any) or '+' (all), then 'a=b',
    /// 'a&gt;b', 'a&lt;b', '!name' and a bare name. '[gt]' and '[lt]' stand for '&gt;' and '&lt;'.
    /// </summary>
    public bool CheckCondition(string rawCondition, bool defaultResultForEmptyCondition)
    {
        // An empty or null condition returns the caller's chosen default without touching any
        // variable.
        if (rawCondition == string.Empty || rawCondition == null)
        {
            return defaultResultForEmptyCondition;
        }

        // conditions cannot mix + and |, and brackets are not supported.
        if (rawCondition.IndexOf("|") != -1 && rawCondition.IndexOf("+") != -1)
            throw new Exception("You cannot mix '+' and '|' in conditions.");

		// handle greater than and less than conditions.
        rawCondition = rawCondition.Replace ("[lt]",  "<");
        rawCondition = rawCondition.Replace ("[gt]",  ">");
        
        string[] parts;

        // '|' is tested before '+'. The first part found true makes the whole condition true, so
        // 'a|b' with a false and b true gives true. Each part goes back through CheckCondition,
        // where an empty part, as in 'a||b', counts as false.
        if (rawCondition.IndexOf("|") != -1)
        {
            parts = rawCondition.Split("|"[0]);

            bool result = false;

            foreach (string part in parts)
            {
                if (CheckCondition(part))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
        else if (rawCondition.IndexOf("+") != -1)
        {
            // Every part must hold. The flag is set on the first part that fails, and its negation
            // is returned, so 'a+b' is true only when both parts are true.
            parts = rawCondition.Split("+"[0]);
            
            bool result = false;

            foreach (string part in parts)
            {
                if (!CheckCondition(part))
                {
                    result = true;
                    break;
                }
            }

            return !result;
        }
        // '=' is tested before '>' and '<', so a condition containing both, such as 'x>=3', is
        // handled here.
        if (rawCondition.IndexOf("=") != -1)
        {
            // Only parts[0] and parts[1] are used; anything after a second '=' is ignored.
            parts = rawCondition.Split("="[0]);

            // Coerce to strings; careful though, we don't want a bool of TRUE to check false against "true".
            string lhs;

            try
            {
                // Each side becomes the variable's string value if the name exists, otherwise the
                // literal text. So 'scene-number=3' is true when scene-number holds '3', and
                // 'abc=abc' is true with no variable involved.
                lhs = GetGameVar(parts[0]).ToString();
            }
            catch (Exception e)
            {
                lhs = parts[0];
            }

            string rhs;

            try
            {
                rhs = GetGameVar(parts[1]).ToString();
            }
            catch (Exception e)
            {
                rhs = parts[1];
            }


            if (lhs == rhs)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (rawCondition.IndexOf(">") != -1)
        {
            parts = rawCondition.Split(">"[0]);
            
            int lhs;

            // A side that parses as an integer is used as a number; any other text must name a
            // variable holding an integer, or GetGameVar or ToInteger throws. For example,
            // 'scene-number[gt]2' becomes 'scene-number>2' and is true when the value is 3.
            if (!Int32.TryParse(parts[0], out lhs))
                lhs = GetGameVar(parts[0]).ToInteger();

            int rhs;

            if (!Int32.TryParse(parts[1], out rhs))
                rhs = GetGameVar(parts[1]).ToInteger();
            
			return (lhs > rhs);
        }
        else if (rawCondition.IndexOf("<") != -1)
        {
            parts = rawCondition.Split("<"[0]);

            int lhs;

            // Resolved the same way as the '>' branch, with both sides still required to be
            // integers or integer variables.
            if (!Int32.TryParse(parts[0], out lhs))
                lhs = GetGameVar(parts[0]).ToInteger();

            int rhs;

            if (!Int32.TryParse(parts[1], out rhs))
                rhs = GetGameVar(parts[1]).ToInteger();
            
            return (lhs < rhs);
        }
        else if (rawCondition.StartsWith("!"))
        {
            // Replace removes every '!', so '!!flag' is read the same as '!flag'.
            return !GetGameVar(rawCondition.Replace("!", "")).ToBoolean();
        }
        else
        {
            // A bare name is true only when its value is exactly 'true'; an unknown name throws.
            return GetGameVar(rawCondition).ToBoolean();
        }
    }

    public string GetSceneNumberText()
    {
        // Both bare names resolve within the current act, and each must hold an integer or
        // ToInteger throws. Each number is passed to TextUtils.GetRomanNumeral and then
        // upper-cased.
        int act = GetGameVar("act-number").ToInteger();
        int scene = GetGameVar("scene-number").ToInteger();

        return "ACT " + TextUtils.GetRomanNumeral(act).ToUpper() + ",\nSCENE " + TextUtils.GetRomanNumeral(scene).ToUpper();
    }

    public string GetSceneTitleForLevelName(string levelName)
	{
        // Throws KeyNotFoundException for a scene missing from the map; TravelToScene checks
        // ContainsKey before calling this.
        string rawValue = sceneNameMap[levelName];

		if (rawValue.StartsWith ("$")) {
            // value is a variable in gamevars holding the literal title.
            rawValue = GetGameVar(rawValue.Replace("$", "")).ToString();
		}

        // Splitting on spaces after upper-casing puts each word on its own line, and underscores
        // become spaces only afterwards, so 'Hall of_the Mountain King' gives four lines: 'HALL',
        // 'OF THE', 'MOUNTAIN', 'KING'.
        return string.Join("\n", rawValue.ToUpper().Split(' ')).Replace("_", " ");
    }

    public void SetResolution(int x, int y)
	{
        // Always applies the size in windowed mode.
        Screen.SetResolution(x, y, false);
	}

    // for debugging purposes
    public void PrintGameVar(string varName)
    {
        // Logs the variable's stored string through GameVariable.ToString.
        Debug.Log(GetGameVar(varName));
    }
    public void PrintCheckCondition(string condition)
    {
        Debug.Log(CheckCondition(condition));
    }
    

    public void ActorSuppressed()
    {
        Debug.Log(Actor.suppressAll);
    }

    /// <summary>
    /// Called at the end of Awake, after the save has loaded, so presets called here override saved
    /// values.
    /// </summary>
    public void SetupDebugState()
    {
    }

    /// <summary>
    /// Each preset writes a fixed set of variables with validation on, so any name missing from the
    /// defaults XML throws.
    /// </summary>
    private void SetupDebugHOTMKAfterXanaduFull()
    {
        SetGameVar("hotmk-met-donald", "true", validate:true);
        SetGameVar("hotmk-talked-to-donald-after-first-playthrough", "true", validate:true);
        SetGameVar("hotmk-talked-to-donald-after-hard-times", "true", validate:true);
        SetGameVar("xanadu-played-glitch", "true", validate:true);
        SetGameVar("xanadu-played-full", "true", validate:true);
        SetGameVar("hotmk-entry-point", "xanadu", validate:true);
        SetGameVar("hotmk-played-music-cue", "true", validate:true);
        SetGameVar("distillery-completed-graveyard", "true", validate:true);
    }

    private void SetupDebugHOTMKAfterXanaduGlitch()
    {
        SetGameVar("hotmk-met-donald", "true", validate:true);
        SetGameVar("xanadu-played-glitch", "true", validate:true);
        SetGameVar("hotmk-entry-point", "xanadu", validate:true);
        SetGameVar("hotmk-played-music-cue", "true", validate:true);
    }

    private void SetupDebugDistillerySecondVisit()
    {
        SetGameVar("distillery-conway-and-shannon-left", "true", validate:true);
        SetGameVar("distillery-ezra-and-junebug-talked", "true", validate:true);
        SetGameVar("distillery-completed-graveyard", "true", validate:true);
        SetGameVar("bureau-returned-to-distillery", "true", validate:true);
        SetGameVar("distillery-saw-grave-1", "true", validate:true);
    }

    private void SetupDebugDistilleryUnderground()
    {
        SetGameVar("distillery-scene-title", "Hard Times Distillery", validate:true);
        SetGameVar("distillery-conway-and-shannon-left", "true", validate:true);
        SetGameVar("distillery-completed-graveyard", "true", validate:true);
        SetGameVar("distillery-met-doolittle", "true", validate:true);
        SetGameVar("bureau-returned-to-distillery", "true", validate:true);
    }

    private void SetupDebugDistilleryAtShuttle()
    {
        // Presets chain: AtShuttle and AtTrucks first apply Underground, and AfterTrucks applies
        // AtTrucks, so each later call adds to or overwrites the earlier values.
        SetupDebugDistilleryUnderground();
        SetGameVar("distillery-saw-carts", "true", validate:true);
        SetGameVar("distillery-saw-storage", "true", validate:true);
    }

    private void SetupDebugDistilleryAtTrucks()
    {
        SetupDebugDistilleryUnderground();
        SetGameVar("distillery-saw-storage", "true", validate:true);
        SetGameVar("distillery-saw-carts", "true", validate:true);
        SetGameVar("distillery-shuttle-left", "true", validate:true);
        SetGameVar("distillery-shuttle-waypoint", "Shipping", validate:true);
        // Goes through the integer overload and is stored as the string '40'.
        SetGameVar("distillery-shuttle-yaw", 40, validate:true);
    }

    private void SetupDebugDistilleryAfterTrucks()
    {
        SetupDebugDistilleryAtTrucks();
        SetGameVar("distillery-started-truck-sequence", "true", validate:true);
        SetGameVar("distillery-used-truck-radio", "true", validate:true);
        SetGameVar("distillery-truck-examined-tires", "true", validate:true);
        SetGameVar("distillery-truck-examined-wipers", "true", validate:true);
        SetGameVar("distillery-truck-examined-back", "true", validate:true);
        SetGameVar("distillery-truck-examined-headlights", "true", validate:true);
        SetGameVar("distillery-used-truck-radio-second-call", "true", validate:true);
        SetGameVar("distillery-completed-truck-sequence", "true", validate:true);
    }

    private void SetupOverworldAfterBar()
    {
        SetGameVar("overworld-location", "Tavern", validate:true);
        SetGameVar("breakdown-happened", "true", validate:true);
        SetGameVar("lower-depths-talked-to-harry-after-song", "true", validate:true);
    }

    private void SetupOverworldAfterBreakdown()
    {
        SetGameVar("overworld-location", "breakdown", validate:true);
        SetGameVar("breakdown-position", "|-3.138181,0.02499613,-5.217975", validate:true);
        SetGameVar("breakdown-happened", "true", validate:true);
        SetGameVar("breakdown-completed", "true", validate:true);
    }

    private void SetupDebugBureauAfterDistillery()
    {
        SetGameVar("bureau-returned-to-distillery", "true", validate:true);
    }

    private void SetupDebugUnderworldAtBureau()
    {
        SetGameVar("underworld-location", "Bureau", validate:true);
        SetGameVar("gas-station-computer-read-consolidated-email", "true", validate:true);
        SetGameVar("gas-station-computer-read-rust-archives-email", "true", validate:true);
    }

    private void SetupDebugUnderworldVignetteTesting()
    {
        SetGameVar("gas-station-computer-read-consolidated-email", "true", validate:true);
        SetGameVar("gas-station-computer-read-rust-archives-email", "true", validate:true);
        SetGameVar("underworld-location", "RustArchives", validate:true);
    }
}
