/*
 * Drives a farm scene by scrubbing one paused animation clip, "MarquezFarm", whose normalized time
 * eases toward a target that triggers and console commands set through SetTime or
 * SetTimeImmediately. LateUpdate applies that time to the scene and TV clips and animates the
 * rocking chair, windmill, mist, TV flicker and truck jitter. It also copies the main camera onto
 * a backdrop camera. Start restores the lightswitch, TV and weaver state from saved game
 * conditions, and event listeners record those conditions as they change. The TV methods need
 * MarquezFarmConway.main to be set already.
 */
using UnityEngine;

public class MarquezFarm : MonoBehaviour 
{
	public static MarquezFarm main;
	
	[HideInInspector]
	public float time;
	
	/// <summary>
	/// Floor applied by SetTime; SetTimeImmediately ignores it.
	/// </summary>
	[HideInInspector]
	public float minTime;
	
	/// <summary>
	/// SmoothDamp velocity carried from frame to frame; SetTimeImmediately zeroes it.
	/// </summary>
	[HideInInspector]
	public float timeVelocity;
	
	[HideInInspector]
	public bool tvEnabled = true;
	
	protected float maxSpeed;
	
	protected float timeTarget;
	
	protected Noise1 noise1;
	
	protected Noise1 noise2;
	
	protected Transform rockingChair;
	
	protected float rockingChairMultiplier;
	
	protected float rockingChairTarget;
	
	protected Collider actorTvCollider;
	
	protected GameObject weaver;
	
	protected GameObject car;
	
	protected Transform windmillPivot;
	
	protected Transform windmillBladesLines;
	
	protected Transform mist;
	
	protected Transform tvImageDetail;
	
	protected Transform truckBody;
	
	protected Transform truckGlow;

	protected Camera backdropCamera;
	
	public void Awake()
	{
		// Only the first instance to awake claims main; later instances leave it alone.
		if(main == null)
		{
			main = this;
		}
	}
	
	public void Start()
	{
		// The lightswitch clip plays on layer 10 at full weight. It runs at speed 5 if the saved
		// state says the switch was flipped, and otherwise stays frozen until the lightswitch
		// event.
		animation["MarquezFarmLightswitch"].layer = 10;
		if(GameStateManager.main.CheckCondition("marquez-farm-lightswitch"))
		{
			animation["MarquezFarmLightswitch"].speed = 5.0f;
		}
		else
		{
			animation["MarquezFarmLightswitch"].speed = 0.0f;
		}
		animation["MarquezFarmLightswitch"].weight = 1.0f;
		animation["MarquezFarmLightswitch"].enabled = true;
		
		// The TV clip starts disabled at speed 0; LateUpdate copies the scene time into it, so it
		// only shows once DisableTv enables it.
		animation["MarquezFarmHouseTv"].layer = 1;
		animation["MarquezFarmHouseTv"].speed = 0.0f;
		animation["MarquezFarmHouseTv"].weight = 1.0f;
		animation["MarquezFarmHouseTv"].enabled = false;
		
		// Speed 0 keeps the clip from advancing by itself, so only the normalizedTime writes in
		// LateUpdate move it.
		animation["MarquezFarm"].speed = 0.0f;
		animation.Play("MarquezFarm");
		
		// noise1 gets two fixed samples, 0 and 1, while noise2 keeps the 16 samples its
		// constructor gives.
		noise1 = new Noise1(2);
		noise1.samples[0] = 0.0f;
		noise1.samples[1] = 1.0f;
		
		noise2 = new Noise1(16);
		
		rockingChair = transform.Find("MarquezFarmHouse/RockingChair");
		rockingChairMultiplier = 1.0f;
		rockingChairTarget = 1.0f;
		
		// Paths that start with "/" search from the scene root rather than this object's children.
		actorTvCollider = transform.Find("/ActorTv").GetComponent<Collider>();
		actorTvCollider.enabled = false;
		
		weaver = transform.Find("/Weaver").gameObject;
		car = transform.Find("MarquezFarmHouse/Car").gameObject;
		
		windmillPivot = transform.Find("MarquezFarmBackdrop/WindmillTowerLines/WindmillPivot");
		windmillBladesLines = transform.Find("MarquezFarmBackdrop/WindmillTowerLines/WindmillPivot/WindmillBladesLines");
		
		mist = transform.Find("MarquezFarmBackdrop/Mist");
		
		tvImageDetail = transform.Find("MarquezFarmHouse/TvImageDetail");
		
		truckBody = transform.Find("MarquezFarmForeground/Truck/TruckBody");
		truckGlow = transform.Find("MarquezFarmForeground/Truck/TruckGlow");
		
		// Flipping the switch blocks saving, records the condition, makes the weaver talk, runs
		// the lightswitch clip and lets the rocking chair wind down.
		EventManager.AddEventListener("marquez-farm-lightswitch", delegate 
		{
			EventManager.TriggerEvent("disable-save");
			GameStateManager.main.SetGameVar("marquez-farm-lightswitch", "true");
			transform.Find("/ActorWeaver").GetComponent<Actor>().Trigger("Talk");
			animation["MarquezFarmLightswitch"].speed = 5.0f;
			rockingChairTarget = 0.0f;
		});
		
		// Saving resumes, and the stored condition makes Start hide the weaver and car on later
		// loads.
		EventManager.AddEventListener("marquez-farm-weaver-gone", delegate {
			EventManager.TriggerEvent("enable-save");
			GameStateManager.main.SetGameVar("marquez-farm-weaver-gone", "true");
			weaver.gameObject.SetActive(false);
			car.SetActive(false);
		});
		
		if(GameStateManager.main.CheckCondition("marquez-farm-setuptv"))
		{
			DisableTv();
		}
		else
		{
			EnableTv();
		}
		
		if(GameStateManager.main.CheckCondition("marquez-farm-weaver-gone"))
		{
			weaver.gameObject.SetActive(false);
			car.SetActive(false);
		}
		
		backdropCamera = transform.Find("MarquezFarmCameraBackdrop").GetComponent<Camera>();
	}

	public void LateUpdate()
	{

		float newTime = animation["MarquezFarm"].normalizedTime;

		// maxSpeed caps SmoothDamp. The base falls from 0.04 at time 0 to 0.002 at time 1 (0.021
		// at 0.5), and the two Linear factors scale it further near the start and near the end.
		maxSpeed = Mathf.Lerp(0.04f, 0.002f, newTime);

		maxSpeed *= Lerp.Linear(0.5f, 1.0f, newTime, 0.0f, 0.2f);
		maxSpeed *= Lerp.Linear(1.0f, 0.005f, newTime, 0.66667f, 0.33333f);

		// SmoothDamp eases toward timeTarget over a 3-second smooth time, keeping its velocity in
		// timeVelocity.
		newTime = Mathf.SmoothDamp(newTime, timeTarget, ref timeVelocity, 3.0f, maxSpeed);
				
		animation["MarquezFarm"].normalizedTime = newTime;
			
		animation["MarquezFarmHouseTv"].normalizedTime = newTime;
		
		// At 0.5 per second the chair multiplier takes two seconds to fall from 1 to 0 after the
		// lightswitch.
		rockingChairMultiplier = Mathf.MoveTowards(rockingChairMultiplier, rockingChairTarget, Time.deltaTime * 0.5f);
		// The rocking swing around 270 degrees widens with scene time through Lerp.Linear and is
		// scaled by the multiplier.
		rockingChair.localEulerAngles = new Vector3(270f + (noise1.Cosine(Time.time * 0.5f) * 2f - 1f) * Lerp.Linear(0f, 10f, newTime, 0.4166667f, 0.5833333f) * rockingChairMultiplier, 35f, 0f);
		
		windmillPivot.localEulerAngles = new Vector3(0.0f, 0.0f, (noise2.Cosine(Time.time * 0.002f) * 2.0f - 1.0f) * 30.0f);
		windmillBladesLines.Rotate(Vector3.up * (Time.deltaTime * 200.0f * noise2.Linear(Time.time * 0.01f)));
		
		mist.renderer.material.mainTextureOffset = new Vector2(Time.time * 0.002f, 0.0f);
		
		float blip = noise1.Linear(Time.time * 10.0f) * 0.1f;
		tvImageDetail.renderer.material.SetFloat("_Albedo", tvImageDetail.renderer.material.GetFloat("_Albedo") - blip);
		
		float blipOffset = (noise1.Linear(Time.time * 8.0f) * 2.0f - 1.0f) * 0.015f;
		truckBody.localPosition = new Vector3(0f, 0f, blipOffset);
		truckGlow.localPosition = new Vector3(0f, 0f, blipOffset);
		
		time = newTime;

		// The backdrop camera copies the main camera's pose and projection each frame so both
		// render the same view.
		backdropCamera.transform.position = Camera.main.transform.position;
		backdropCamera.transform.rotation = Camera.main.transform.rotation;
		backdropCamera.fieldOfView = Camera.main.fieldOfView;
		backdropCamera.nearClipPlane = Camera.main.nearClipPlane;
		backdropCamera.farClipPlane = Camera.main.farClipPlane;
	}
	
	public void SetTime(float time)
	{
		// A target below minTime is raised to it: with minTime 0.5, a request for 0.3 gives 0.5.
		timeTarget = Mathf.Max(time, minTime);
	}
	
	public void SetTimeImmediately(float time)
	{
		// Zeroing the velocity keeps SmoothDamp from carrying old motion past the jump; both the
		// clip time and the target are set, so no easing follows.
		timeVelocity = 0.0f;
		animation["MarquezFarm"].normalizedTime = timeTarget = time;
	}
	
	/// <summary>
	/// Takes the lightswitch clip out of play by zeroing its weight and disabling it.
	/// </summary>
	public void OnLightswitch()
	{
		animation["MarquezFarmLightswitch"].weight = 0.0f;
		animation["MarquezFarmLightswitch"].enabled = false;
	}
	
	public void EnableTv()
	{
		tvEnabled = true;
		// The TV clip is off while Conway carries the TV; DisableTv turns it back on and clears
		// carryTv.
		animation["MarquezFarmHouseTv"].enabled = false;
		MarquezFarmConway.main.carryTv = true;
	}
	
	public void DisableTv()
	{
		tvEnabled = false;
		animation["MarquezFarmHouseTv"].enabled = true;
		MarquezFarmConway.main.carryTv = false;
	}
	
	public void EnableWindowActors()
	{
		actorTvCollider.enabled = true;
	}
	
	public void DisableWindowActors()
	{
		actorTvCollider.enabled = false;
	}
	
	public void SetAnimationTime(float time)
	{
		animation["MarquezFarm"].normalizedTime = time;
	}
	
	public void PrintAnimationTime()
	{
		Debug.Log(animation["MarquezFarm"].normalizedTime);
	}
}
