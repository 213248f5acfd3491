/*
 * Serializable pair of name and value strings, both empty by default.
 */
using UnityEngine;

[System.Serializable]
public class DeveloperConsoleAlias {
    public string aliasName = string.Empty;
    public string aliasValue = string.Empty;
}
