/*
 * Lays out the radio's frequency box and four tune buttons in screen space every frame. Inspector
 * pixel sizes are divided by the camera's pixel size, so the layout holds at any resolution. The
 * last instance to wake becomes main. Once breakdown-happened holds, the controls hide during
 * conversations and return when they end.
 */
using UnityEngine;

public class OverworldRadioControls : MonoBehaviour { 
	public static OverworldRadioControls main;

	public float pixelHeight;
	public float verticalPixelOffset;
	public float numberPixelOffset;
	public float buttonPixelOffset;
	
	public float boxPixelWidth;
	public float boxPixelHeight;
	
	public GUIText number;
	public Transform box;
	public Transform increaseButton;
	public Transform decreaseButton;
	public Transform seekIncreaseButton;
	public Transform seekDecreaseButton;
	
	private GUITrigger increaseButtonTrigger;
	private GUITrigger decreaseButtonTrigger;
	private GUITrigger seekIncreaseButtonTrigger;
	private GUITrigger seekDecreaseButtonTrigger;
	
	private void Awake() {
		main = this;
	}
	
	private void Start() {
		// The triggers are cached here because Update writes their extents every frame.
		increaseButtonTrigger = increaseButton.GetComponent<GUITrigger>();
		decreaseButtonTrigger = decreaseButton.GetComponent<GUITrigger>();
		
		seekIncreaseButtonTrigger = seekIncreaseButton.GetComponent<GUITrigger>();
		seekDecreaseButtonTrigger = seekDecreaseButton.GetComponent<GUITrigger>();

		EventManager.AddEventListener("start-conversation", () => {
			if(GameStateManager.main.CheckCondition("breakdown-happened")) {
				gameObject.SetActive(false);
			}
		});
		
		EventManager.AddEventListener("end-conversation", () => {
			if(GameStateManager.main.CheckCondition("breakdown-happened")) {
				gameObject.SetActive(true);
			}
		});
	}
	
	public void Update () {
		// With pixelHeight 20 on a 600-pixel-high camera, the scale is about 0.033 on every axis.
		Vector3 scale = Vector3.one * (pixelHeight / Camera.main.pixelHeight);

		float verticalOffset = verticalPixelOffset / Camera.main.pixelHeight;
		float numberOffset = numberPixelOffset / Camera.main.pixelWidth;
		float buttonOffset = buttonPixelOffset / Camera.main.pixelWidth;

		// Box size as a screen fraction: 200 by 40 pixels on 800 by 600 gives 0.25 by about 0.067.
		float width = boxPixelWidth / Camera.main.pixelWidth;
		float height = boxPixelHeight / Camera.main.pixelHeight;

		increaseButton.localScale = scale;
		decreaseButton.localScale = scale;
		seekIncreaseButton.localScale = scale;
		seekDecreaseButton.localScale = scale;
		
		box.localScale = new Vector3(width, height, 1);
		
		box.localPosition = new Vector3(0, verticalOffset, 0);

		// The buttons mirror about the centre: plain buttons sit at ±numberOffset and seek buttons
		// a further buttonOffset outward.
		increaseButton.localPosition = new Vector3(numberOffset, verticalOffset, 0);
		seekIncreaseButton.localPosition = new Vector3(numberOffset + buttonOffset * 1, verticalOffset, 0);
		
		decreaseButton.localPosition = new Vector3(-numberOffset*1, verticalOffset, 0);
		seekDecreaseButton.localPosition = new Vector3(-numberOffset - buttonOffset * 1, verticalOffset, 0);

		float scaleWidth = 25;

		// Hit extents follow the scale, so the 0.033 scale above gives extents of about 0.83 on
		// both axes.
		increaseButtonTrigger.extents.x = increaseButton.localScale.x * scaleWidth;
		increaseButtonTrigger.extents.y = increaseButton.localScale.y * scaleWidth;

		decreaseButtonTrigger.extents.x = decreaseButton.localScale.x * scaleWidth;
		decreaseButtonTrigger.extents.y = decreaseButton.localScale.y * scaleWidth;

		seekIncreaseButtonTrigger.extents.x = seekIncreaseButton.localScale.x * scaleWidth;
		seekIncreaseButtonTrigger.extents.y = seekIncreaseButton.localScale.y * scaleWidth;

		seekDecreaseButtonTrigger.extents.x = seekDecreaseButton.localScale.x * scaleWidth;
		seekDecreaseButtonTrigger.extents.y = seekDecreaseButton.localScale.y * scaleWidth;
	}
}
