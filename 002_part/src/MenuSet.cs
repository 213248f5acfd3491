/*
 * Shows one clickable button per option of a named sub menu, and destroys the previous buttons
 * first so only one sub menu is on screen. Awake must have created the button list before
 * ShowSubMenu or Clear is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOption {
	public string text;
	public System.Action action;
	
	public MenuOption(string text, System.Action action) {
		this.text = text;
		this.action = action;
	}
}



public class MenuSet : MonoBehaviour {
	// Map of strings to sub menu option sets
	public Dictionary<string, SubMenu> menuMap;
	
	// Current button instantiations
	private List<TextRendererButton> buttons;
	
	public void Awake() {
		buttons = new List<TextRendererButton>();
	}
	
	public void ShowSubMenu(string subMenuName) {
		Clear();
		
		// Throws KeyNotFoundException for a name that is not in menuMap.
		SubMenu menu = menuMap[subMenuName];
		foreach(MenuOption option in menu.options) {
			TextRendererButton b = (Instantiate(GUIManager.main.dialogTextRendererButtonPrefab) as GameObject).GetComponent<TextRendererButton>();
			b.Parse(option.text);
			
			// The button runs the option's delegate when clicked.
			b.clickAction = option.action;
			buttons.Add(b);
			
			b.gameObject.name = "_menu_option_" + option.text;
		}
		Debug.Log("showing sub menu " + subMenuName);
	}
	
	public void Clear() {
		foreach(TextRendererButton b in buttons) {
			Destroy(b.gameObject);
		}
		buttons.Clear();
	}
}
