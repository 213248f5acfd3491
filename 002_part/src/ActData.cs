/// <summary>
/// Holds one act's display names, its scene names, and whether the opening titles are shown.
/// </summary>
public class ActData
{
    public string actName;
    public string verboseActName;
    public string firstSceneName;
    public string overworldSceneName;
    public string underworldSceneName;
    public string endingSceneName;
    public bool showInitialTitles = true;
}
