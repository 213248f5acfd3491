/*
 * Creates dialog boxes from prefabs and can force the window resolution at startup. Its single
 * instance is kept in the static main field.
 */
using UnityEngine;
using System;

[Serializable]
public class ScreenSize
{
	public int width;
	public int height;

	public ScreenSize(int _width, int _height)
	{
		width = _width;
		height = _height;
	}
}

public class GUIManager : MonoBehaviour
{
	public static GUIManager main;
	
	// dialog prefabs
	public GameObject dialogBoxPrefab;
	public GameObject dialogTextRendererPrefab;
	public GameObject dialogTextRendererButtonPrefab;
	
	public bool forceResolution;
	public ScreenSize resolutionToForce;
	
	void Awake()
	{		
		if(main)
		{
			throw new Exception("You should only have one GUIManager in the scene");
		}
		
		main = this;
		
		if(forceResolution)
		{
			// Forces windowed mode, because the third argument is false.
			Screen.SetResolution(resolutionToForce.width, resolutionToForce.height, false);
		}
	}
	
	public static DialogBox CreateDialogBox(string customDisplayLayer = "")
	{		
		DialogBox newBox = (Instantiate(main.dialogBoxPrefab) as GameObject).GetComponent<DialogBox>();
		
		// The default empty string keeps the prefab's layers. Otherwise only the box and its
		// backdrop, triangle and overlay objects are moved, not their other descendants.
		if(customDisplayLayer != string.Empty)
		{
			int layer = LayerMask.NameToLayer(customDisplayLayer);
			
			newBox.gameObject.layer = layer;
			newBox.backdrop.layer = layer;
			newBox.triangle.layer = layer;
			newBox.overlay.layer = layer;
		}
		
		return newBox;
	}
}
