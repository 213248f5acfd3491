/*
 * Runs the resources view. Start frames the camera and fog, sets ghosting, suppresses slowdown and
 * shows only the first screen. Update then advances screens after pauses taken from a shuffled
 * bag, and animates the meter grid lines, pie slices and bar lengths from one Noise1. The C debug
 * key advances screens by hand.
 */
using UnityEngine;

public class XanaduResources : MonoBehaviour
{
	public Transform gridLine1;
	public Transform gridLine2;
	public Transform gridLine3;
	public Transform[] pieLines;
	public Transform[] barLines;
	
	public GameObject[] screens;
	
	protected int screenCursor;
	protected float screenTimeout;
	
	protected Noise1 noise;
	
	private bool started;

	public void Start () 
	{
		noise = new Noise1(128);
		
		XanaduDisplay.main.ghosting = 0.9f;
		
		XanaduSimulation.main.simulationCamera.transform.position = new Vector3(0,0,5);
		XanaduSimulation.main.simulationCamera.transform.rotation = Quaternion.Euler(0,180,0);
		XanaduSimulation.main.simulationCamera.fieldOfView = 50;
		XanaduSimulation.main.fog = true;
		XanaduSimulation.main.fogNear = 0;
		XanaduSimulation.main.fogFar = 10;
		XanaduSimulation.main.suppressSlowdown = true;
		
		foreach (GameObject screen in screens)
		{
			screen.SetActive(false);
		}
		screenCursor = 0;
		// The first screen always holds for 5 s; later holds come from GetNextPause.
		screenTimeout = 5;
		screens[screenCursor].SetActive(true);
		
		if (!started)
		{
			started = true;
			DebugManager.main.AddKey(KeyCode.C, AdvanceScreen);
		}
	}

	//pause lengths between screens, weighted towards short pauses
	private bool switchAutomatically = true;
	private int pauseCounter = 0;
	private System.Collections.Generic.List<float> pauses;
	private void Awake()
	{
		pauses = new System.Collections.Generic.List<float>()
			{ 1,1,1,1,1,1,1,1,2,2,2,2,2,3,3,3,4 };
		pauses.Shuffle();
	}
	
	public void Update()
	{	
		// autoswitch screens if not hard switched
		if(this.switchAutomatically)
		{
			screenTimeout = Mathf.MoveTowards(screenTimeout, 0, Time.deltaTime);
			if (screenTimeout == 0)
			{
				AdvanceScreen();
			}
		}
		
		// update meter
		gridLine1.transform.localPosition = new Vector3(Mathf.Repeat(Time.time * 0.03f,1) * 10,0,0);
		gridLine2.transform.localPosition = new Vector3(Mathf.Repeat(Time.time * 0.0175f,1) * 10,0,0);
		gridLine3.transform.localPosition = new Vector3(Mathf.Repeat(Time.time * 0.01f,1) * 10,0,0);
		
		// update pie
		float p2 = 0;
		int i = 0;
		foreach (Transform pieLine in pieLines)
		{
			// The base angle grows quadratically: with 4 lines the fractions of a turn are 0,
			// 1/16, 1/4 and 9/16 before noise is added.
			p2 = (float) i / pieLines.Length;
			p2 *= p2;
			
			// The noise is scaled by p2 inside the lerp, so the first line (p2 = 0) always gets
			// exactly −0.25 of a turn.
			p2 += Mathf.Lerp(-0.25f,0.25f,noise.Cosine(Time.time * 0.001f + p2) * p2);
			p2 *= 360;
			pieLine.localEulerAngles = new Vector3(0, p2, 0);
			i++;
		}
		
		// update barchart
		i = 0;
		foreach (Transform barLine in barLines)
		{
			p2 = noise.Cubic(Time.time * 0.002f + (float) i / barLines.Length);
			barLine.localScale = new Vector3(1,1,p2);
			i++;
		}
	}
	
	private void AdvanceScreen()
	{
		screenCursor = (screenCursor + 1) % screens.Length;
		
		foreach (GameObject screen in screens)
		{
			screen.SetActive(false);
		}
		
		screens[screenCursor].SetActive(true);
		screenTimeout = GetNextPause();
	}
	
	private float GetNextPause() 
	{
		pauseCounter++;
		// At the end of the bag the list is reshuffled and reading restarts at index 0.
		if(pauseCounter >= pauses.Count)
		{
			pauses.Shuffle();
			pauseCounter = 0;
		}
		return pauses[pauseCounter];
	}
}
