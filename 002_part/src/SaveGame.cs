/*
 * Moves game variables between the defaults XML asset in GameStateManager, the live gameVariables
 * dictionary, and an XML save file in the user's documents folder. Each new SaveGame first
 * rebuilds the dictionary from defaults. LoadOrCreateSaveGame then either overlays the saved
 * values from disk or writes the fresh defaults out, and stores the instance in
 * GlobalPersistentState. GameStateManager.main must already be set, since every method here reads
 * or writes its dictionary. In the file, variables are grouped as <act name> elements containing
 * <variable name value/> entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

// Holds game state and knows how to read from and save to the user's hard drive.
// The save system uses XML because it's easy to edit by hand.
public class SaveGame
{
    public string saveFilePath;

    #region Game State Utils

    /// <summary>
    /// Resets gameVariables to defaults as a side effect, so constructing a SaveGame discards any
    /// in-memory state that has not been written.
    /// </summary>
    public SaveGame(string saveFilePath)
    {
        this.saveFilePath = saveFilePath;
        CreateEmptyGameState();
    }

    #endregion

    #region Save Game Management

    // used by GameStateManager to hook up the active save game to GlobalPersistentState
    public static void LoadOrCreateSaveGame()
    {
        SaveGame loadedSaveGame = new SaveGame(Path.Combine(SaveGame.GetSaveFolder(), "save.krz"));
        
        // A missing file is written out immediately with default values, so later loads find one.
        if (File.Exists(loadedSaveGame.saveFilePath))
            loadedSaveGame.ReadGameStateFromSaveFile();
        else
            loadedSaveGame.WriteGameStateToSaveFile();

        GlobalPersistentState.Get().saveGame = loadedSaveGame;
    }

    public static string GetSaveFolder()
    {
        string saveFolder;

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            // In the macOS editor an extra 'Documents' folder is appended to the MyDocuments path;
            // every other platform uses MyDocuments directly.
            saveFolder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Documents"), "KentuckyRouteZero");
        }
        else
        {
            saveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "KentuckyRouteZero");
        }

        // The folder is created here so that XmlWriter.Create can open a file inside it.
        if (!Directory.Exists(saveFolder))
            Directory.CreateDirectory(saveFolder);

        return saveFolder;
    }

    #endregion

    public void ResetSaveDataForAct(string actName)
    {
        foreach (string varName in GameStateManager.main.gameVariables.Keys)
        {
            // Every variable whose prefix equals actName is reset, so 'two' resets all 'two:'
            // keys. Only values change, so looping over Keys stays valid.
            if (GameStateManager.ParseActName(varName) == actName)
            {
                // Game var has the correct act; reset it.
                GameStateManager.main.ResetGameVarToDefault(varName);
            }
        }
    }

    public void CreateEmptyGameState()
    {
        // Replacing the dictionary drops any variable that the defaults XML does not list.
        GameStateManager.main.gameVariables = new Dictionary<string, GameVariable>();

        XmlDocument questionsXml = new XmlDocument ();
		
		questionsXml.LoadXml (GameStateManager.main.gameVariablesXmlFile.text);
		
        foreach (XmlNode act in questionsXml.DocumentElement.SelectNodes("act"))
        {
            string actName = act.Attributes["name"].Value;

            foreach (XmlNode variable in act.SelectNodes("variable"))
            {
                if (variable.Attributes["name"] == null || variable.Attributes["default"] == null)
                    throw new Exception("missing name or default value on variable: " + variable.OuterXml);
				
                // Names are passed already qualified, so no current act is needed. The fresh
                // dictionary means a default starting with '+' or '-' is stored as written; a
                // duplicate name within an act replaces the earlier entry.
                GameVariable gameVar = GameStateManager.main.SetGameVar(actName + ":" + variable.Attributes["name"].Value, variable.Attributes["default"].Value, validate: false);

                // Keep track of default value - this allows us to reset any arbitrary var
                gameVar.defaultValue = gameVar.stringValue;
            }
        }
	}

    // writes from the current game state to the save file
    public void WriteGameStateToSaveFile()
    {
        // Collects each act prefix once, in first-seen order, so each act gets exactly one <act>
        // element.
        List<string> existingActNames = new List<string>();

        foreach (string varName in GameStateManager.main.gameVariables.Keys)
        {
            string actName = GameStateManager.ParseActName(varName);

            if (existingActNames.Contains(actName))
                continue;
            existingActNames.Add(actName);
        }

        XmlWriterSettings settings = new XmlWriterSettings ();
		
		settings.Indent = true;

        // XmlWriter.Create replaces any existing file rather than appending to it.
        using (XmlWriter writer = XmlWriter.Create(saveFilePath, settings))
        {
            writer.WriteStartDocument();
            writer.WriteComment("Warning: spoilers below. Happy hacking.");
            writer.WriteStartElement("save");
			
            foreach (string actName in existingActNames)
            {
                writer.WriteStartElement("act");
                writer.WriteAttributeString("name", actName);

                foreach (string varName in GameStateManager.main.gameVariables.Keys)
                {
                    // Keys are already qualified, so GetGameVar looks them up unchanged. The whole
                    // dictionary is scanned once per act, and only matching keys are written.
                    GameVariable gameVar = GameStateManager.main.GetGameVar(varName);

                    if (GameStateManager.ParseActName(varName) == actName)
                    {
                        // Game var has the correct act
                        writer.WriteStartElement("variable");
                        writer.WriteAttributeString("name", GameStateManager.ParseVarName(varName));
                        writer.WriteAttributeString("value", gameVar.ToString());
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement(); // act
            }

            writer.WriteEndElement(); // save
            writer.WriteEndDocument();
        }
    }

    // load game state from the save file
    public void ReadGameStateFromSaveFile()
    {
        XmlDocument questionsXml = new XmlDocument ();
        // With no resolver, external resources such as DTDs are not fetched while the file loads.
        questionsXml.XmlResolver = null;

        questionsXml.Load(saveFilePath);
		
        foreach (XmlNode act in questionsXml.DocumentElement.SelectNodes("act"))
        {
            string actName = act.Attributes["name"].Value;
			
            foreach (XmlNode variable in act.SelectNodes("variable"))
            {
                // With validation off, variables in the file that are absent from the defaults are
                // added. A variable or act missing its name or value attribute throws
                // NullReferenceException.
                GameStateManager.main.SetGameVar(actName + ":" + variable.Attributes["name"].Value,variable.Attributes["value"].Value,validate: false);
            }
        }
    }
    
}
