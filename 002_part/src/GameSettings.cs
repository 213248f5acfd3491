/*
 * Holds the player's settings in a singleton that is created lazily and reads them from an XML
 * file in the save folder on first access. LoadSettings first fills in defaults. If the file
 * exists, it overrides them from the file and applies resolution and vsync. If not, it takes the
 * current screen resolution in fullscreen and writes a new file. The file has a settings root with
 * one setting element per value, each holding name and value attributes. Text speed is stored as a
 * name, which textSpeedOptions turns into characters per second.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;

using UnityEngine;

public class GameSettings
{
    public static GameSettings _main;

    /// <summary>
    /// The keys are the names saved in the file and the values are characters per second, so Steady
    /// means 40 characters per second.
    /// </summary>
    public static SortedDictionary<string, float> textSpeedOptions = new SortedDictionary<string, float>()
    {
        { "Drowsy", 5 },
        { "Steady", 40 },
        { "Sudden", 500}
    };

    public float cursorSensitivity;
    public string textSpeed;
    public bool invertMouse;
    public int screenResolutionX, screenResolutionY;
    public bool fullScreen;
    public float volume;
    public bool console;
    public bool advancedAudioEffects;
    public int vSyncCount;

    bool settingsLoaded = false;

    public static GameSettings main
    {
        get
        {
            // The first read of main creates the instance and loads its settings.
            if (_main == null)
            {
                _main = new GameSettings();
                _main.LoadSettings();
            }

            return _main;
        }
    }

    public void LoadSettings()
    {
        if (settingsLoaded)
            return;

        var settingsPath = GetSettingsFilePath();

        // set defaults first so that new settings can still be used if they weren't able to be loaded from the file.
        SetDefaultSettings();

        if (File.Exists(settingsPath))
        {
            ReadSettingsFromFile(settingsPath);
            ApplyResolutionSettings();
            ApplyVSyncSettings();

        }
        else
        {
            // Without a file, the current desktop resolution replaces the default, and the new
            // values are saved but not applied to the screen here.
            screenResolutionX = Screen.currentResolution.width;
            screenResolutionY = Screen.currentResolution.height;
            fullScreen = true;

            WriteSettingsToFile(settingsPath);
        }
    }

    private string GetSettingsFilePath()
    {
        return Path.Combine(SaveGame.GetSaveFolder(), "settings.krz");
    }

    private void ReadSettingsFromFile(string settingsPath)
    {
        var settings = new Dictionary<string, string>();

        var doc = new XmlDocument();
        // Setting XmlResolver to null stops the document from fetching external resources, such as
        // a DTD, while loading.
        doc.XmlResolver = null;
        doc.Load(settingsPath);

        foreach (XmlNode setting in doc.DocumentElement.SelectNodes("setting"))
        {
            // A later element with the same name overwrites an earlier one.
            settings[setting.Attributes["name"].Value] = setting.Attributes["value"].Value;
        }

        // An unknown speed name is ignored and the Steady default stays, so a speed read from the
        // file is always a key of textSpeedOptions.
        if (settings.ContainsKey("textSpeed") && textSpeedOptions.ContainsKey(settings["textSpeed"]))
        {
            textSpeed = settings["textSpeed"];
        }

        if (settings.ContainsKey("cursorSensitivity"))
        {
            // float.TryParse uses the current culture, the same as ToString on save; a value
            // written under another locale's decimal separator that fails to parse keeps its default.
            float parsedSensitivity;
            if (float.TryParse(settings["cursorSensitivity"], out parsedSensitivity))
                cursorSensitivity = parsedSensitivity;
        }

        if (settings.ContainsKey("volume"))
        {
            float parsedVolume;
            if (float.TryParse(settings["volume"], out parsedVolume))
                volume = parsedVolume;
        }

        if (settings.ContainsKey("invertMouse"))
        {
            // Booleans are compared with "True", the form bool.ToString writes; any other text,
            // including "true", reads as false.
            invertMouse = settings["invertMouse"] == "True";
        }

        if (settings.ContainsKey("screenResolutionX"))
        {
            // int.Parse throws on malformed text, unlike the TryParse used for the floats, and the
            // exception leaves LoadSettings with the fields read so far.
            screenResolutionX = int.Parse(settings["screenResolutionX"]);
        }

        if (settings.ContainsKey("screenResolutionY"))
        {
            screenResolutionY = int.Parse(settings["screenResolutionY"]);
        }

        if (settings.ContainsKey("fullScreen"))
        {
            fullScreen = settings["fullScreen"] == "True";
        }

        if (settings.ContainsKey("console"))
        {
            console = settings["console"] == "True";
        }

        if (settings.ContainsKey("advancedAudioEffects"))
        {
            advancedAudioEffects = settings["advancedAudioEffects"] == "True";
        }

        if (settings.ContainsKey("vSyncCount"))
        {
            vSyncCount = int.Parse(settings["vSyncCount"]);
        }
    }

    private void WriteSettingsToFile(string settingsPath)
    {
        var xmlWriterSettings = new XmlWriterSettings { Indent = true };

        var nameToValue = new Dictionary<string, string>
        {
            {"textSpeed", textSpeed},
            {"volume", volume.ToString()}, 
            {"cursorSensitivity", cursorSensitivity.ToString()},
            {"invertMouse", invertMouse.ToString()},
            {"screenResolutionX", screenResolutionX.ToString()},
            {"screenResolutionY", screenResolutionY.ToString()},
            {"fullScreen", fullScreen.ToString()},
            {"console", console.ToString()},
            {"advancedAudioEffects", advancedAudioEffects.ToString()},
            {"vSyncCount", vSyncCount.ToString()}
        };

        // XmlWriter.Create replaces any existing file at this path.
        using (var xmlWriter = XmlWriter.Create(settingsPath, xmlWriterSettings))
        {
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("settings");
            foreach (var keyValue in nameToValue)
            {
                xmlWriter.WriteStartElement("setting");
                xmlWriter.WriteAttributeString("name", keyValue.Key);
                xmlWriter.WriteAttributeString("value", keyValue.Value);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
        }
    }

    private void SetDefaultSettings()
    {
        textSpeed = "Steady";
        cursorSensitivity = 0.014f;
        invertMouse = false;
        var resolutions = Screen.resolutions;
        // An empty Screen.resolutions array makes this index -1 and throws.
        var maxResolution = resolutions[resolutions.Length - 1];
        screenResolutionX = maxResolution.width;
        screenResolutionY = maxResolution.height;
        fullScreen = true;
        console = false;
        volume = 0.7f;
        advancedAudioEffects = true;
        vSyncCount = 1;
    }

    public void SaveSettings()
    {
        // This writes the current fields but does not apply them; ApplyResolutionSettings and
        // ApplyVSyncSettings do that separately.
        WriteSettingsToFile(GetSettingsFilePath());
    }

    public void ApplyResolutionSettings()
    {
        // Reads the values from the main instance rather than from this one, so on any other
        // instance its own fields are ignored.
        Screen.SetResolution(GameSettings.main.screenResolutionX, GameSettings.main.screenResolutionY, GameSettings.main.fullScreen);
    }

    public void ApplyVSyncSettings()
    {
        QualitySettings.vSyncCount = this.vSyncCount;
    }


    public float DialogCharactersPerSecond
    {
        get
        {
            // Throws KeyNotFoundException when textSpeed is not one of the option names, for
            // example after it is set directly to an unknown string.
            return textSpeedOptions[textSpeed];
        }
    }
}
