/*
 * Shows or hides a clickable degauss control in response to game events and saved conditions, and
 * raises shannon-degauss when it is clicked. Start subscribes the hide and show handlers to
 * conversation, shuttle and explicit enable or disable events, then sets the initial state. Update
 * tells the cursor when it moves into or out of the bottom screen band while the control is
 * visible.
 */
using UnityEngine;

public class DistilleryDegaussAction : MonoBehaviour {
	protected bool screenSpace;
	protected bool lastScreenSpace;
	
	protected GUITrigger guiTrigger;
	
	
	public void Awake() {
		guiTrigger = GetComponent<GUITrigger>();
	}

	// Use this for initialization
	public void Start () {
		EventManager.AddEventListener("start-conversation", DisableAction);
		EventManager.AddEventListener("actor-start-conversation", DisableAction);
		EventManager.AddEventListener("end-conversation", EnableAction);
		EventManager.AddEventListener("mount-shuttle", DisableAction);
		EventManager.AddEventListener("shuttle-passengers-dismounted", EnableAction);
		EventManager.AddEventListener("visitors-collected", EnableAction);
		EventManager.AddEventListener("disable-degauss", DisableAction);
		EventManager.AddEventListener("enable-degauss", EnableAction);
		
		// The starting state is taken from the saved conditions, because none of the subscribed
		// events may have fired yet in this session.
		if(GameStateManager.main.CheckCondition("distillery-met-doolittle")) {
			EnableAction();
		} else {
			DisableAction();
		}
	}

	// Update is called once per frame
	public void Update () {
		lastScreenSpace = screenSpace;
		
		// A cursor y below 0.2 counts as inside the band. Comparing with the previous frame's
		// value sends exactly one enter or exit call per change.
		screenSpace = renderer.enabled && Cursor.main.screenPosition.y < 0.2f;
		
		if(screenSpace && !lastScreenSpace) {
			Cursor.main.EnterScreenSpace();
		}
		
		if(!screenSpace && lastScreenSpace) {
			Cursor.main.ExitScreenSpace();
		}
	}
	
	public void DisableAction() {
		renderer.enabled = false;
		guiTrigger.enabled = false;
	}
	
	public void EnableAction() {
		// Showing is gated: a show event does nothing before Doolittle is met, after the hardhats
		// are returned, or while the truck tour is active. Hiding is unconditional.
		if(
			GameStateManager.main.CheckCondition("distillery-met-doolittle") == true &&
			GameStateManager.main.CheckCondition("distillery-returned-hardhats") == false &&
			DistilleryTruckTour.main.tourActive == false
		) {
			renderer.enabled = true;
			guiTrigger.enabled = true;
		}
	}
	
	public void OnCursorEnter() {
		renderer.material.SetColor("_Color", new Color(0.0f, 1.0f, 0.53f, 1.0f));
	}
	
	public void OnCursorExit() {
		renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f));
	}
	
	public void OnCursorUp() {
		EventManager.TriggerEvent("shannon-degauss");
	}
}
