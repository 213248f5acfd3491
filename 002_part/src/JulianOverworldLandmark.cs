/*
 * Shows this landmark's label while a Companion-tagged collider is inside the trigger, and on exit
 * hides it only if the label still shows this landmark's text.
 */
using UnityEngine;

public class JulianOverworldLandmark : MonoBehaviour
{
	public string label;

	public void OnTriggerEnter ( Collider other )
	{
		if( other.tag == "Companion" )
		  JulianOverworldLabel.main.ShowLabel( label );
	}
	
	public void OnTriggerExit ( Collider other )
	{
		if( other.tag == "Companion" && JulianOverworldLabel.main.text == label )
		  JulianOverworldLabel.main.HideLabel();
	}
}
