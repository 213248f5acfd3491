/*
 * Each frame, copies the horsehead's _Emit glow onto Joseph's body and glasses. It also handles
 * handing his lamp to Conway. The hand-over event switches Joseph's lamp off, arms the lamp toggle
 * and turns Conway's lamp on. "reset-circuit-breaker" turns Conway's lamp off and fully disables
 * the toggle.
 */
using UnityEngine;

public class GasStationJoseph : MonoBehaviour {
	
	[HideInInspector]
	public bool lightGiven;
	
	protected Transform josephBody;
	protected Transform josephGlasses;
	protected Transform horseheadBase;
	protected JosephLamp josephLamp;
	protected GasStationLampAction lampAction;
	
	public GasStationJoseph() {
	}

	public void Awake() {
		josephBody = transform.Find("Joseph/JosephBody");
		josephGlasses = transform.Find("Joseph/JosephArmature/root/hip/torso/chest/head/glasses");
		horseheadBase = transform.Find("/GasStation/HorseheadBase");
		josephLamp = transform.Find("/JosephLamp").GetComponent<JosephLamp>();
		lampAction = transform.Find("/LampAction").GetComponent<GasStationLampAction>();
		
		EventManager.AddEventListener("joseph-hands-light-to-conway", ()=>{
			lightGiven = true;
			
			josephLamp.LampOff();
			
			// If the toggle is currently disabled, only rendererEnabled is set.
			// GasStationLampAction copies that flag back into enabled on "end-conversation", which
			// turns the toggle on after the conversation.
			if (!lampAction.enabled) {
				lampAction.rendererEnabled = true;
			}
			else {
				lampAction.enabled = true;
			}
			
			GasStationConway.main.LampOn();
			
		});
		
		EventManager.AddEventListener("reset-circuit-breaker", ()=>{
			GasStationConway.main.LampOff();
			lampAction.enabled = false;
			lampAction.rendererEnabled = false;
		});
	}

	public void LateUpdate() {
		float h = horseheadBase.renderer.material.GetFloat("_Emit");
		josephBody.renderer.material.SetFloat("_Emit", h);
		josephGlasses.renderer.material.SetFloat("_Emit", h);
		
		// Joseph's lamp component is switched off for good once the light has been given, or as
		// soon as the horsehead glow exceeds 0.1.
		if (lightGiven || (h > 0.1f && josephLamp.enabled)) {
			josephLamp.enabled = false;
		}
	}
	
}
