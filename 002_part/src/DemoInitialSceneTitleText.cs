/*
 * Shows the centred title, then clears it and loads DemoRoomA.
 */
using UnityEngine;
using System.Collections;

public class DemoInitialSceneTitleText : MonoBehaviour
{
	public TextRenderer headingTextRenderer;
	
	public float pauseLength = 2;
	
	private GlobalPersistentState gps;
	
	private void Start ()
	{
		headingTextRenderer.alignment = TextAlignment.Center;
		headingTextRenderer.anchor = TextAnchor.MiddleCenter;
		StartCoroutine(DisplayText());
	}

	// Wait 2s, say the title, wait 4s, transition to level A
	private IEnumerator DisplayText ()
	{
		yield return new WaitForSeconds(pauseLength);
		
		headingTextRenderer.Parse("LIMITS\n&\nDEMONSTRATIONS");
		
		yield return new WaitForSeconds(pauseLength * 2);
		
		headingTextRenderer.Clear();
		
		// With the default pauseLength of 2 the sequence runs 2 + 4 + 1 = 7 seconds before the
		// load, so the half pause after clearing adds one second.
		yield return new WaitForSeconds(pauseLength / 2);
		
		SceneChangeManager.main.LoadScene("DemoRoomA");
	}
}
