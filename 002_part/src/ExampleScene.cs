/*
 * While showingText is true, draws blue help text for the console in a 100-pixel strip along the
 * bottom of the screen, covering how to toggle the console, autocomplete, a sample method call and
 * an alias.
 */
using UnityEngine;
using System.CodeDom.Compiler;

public class ExampleScene : MonoBehaviour
{
    public bool showingText = true;

    void OnGUI()
    {
        if (showingText == false)
        {
            return;
        }
        GUI.color = Color.blue;
        GUILayout.BeginArea(new Rect(10, Camera.main.pixelHeight - 100, Camera.main.pixelWidth, 100));
        GUILayout.Label("Hit ~ to show/hide the console.\n" +
                        "Begin by typing the name of a GameObject and use the autocomplete to find variables and methods to run.\n" +
                        "Try entering 'Capsule.ExampleObject.SetMaterial Green' (without 's) to call the SetMaterial method with 'Green' as the parameter.\n" +
                        "Try the Alias system. One is setup for you already. Enter 'FastCube' (without 's).");
        GUILayout.EndArea();
    }
}
