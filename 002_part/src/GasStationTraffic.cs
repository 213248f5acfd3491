/*
 * Sends one randomly chosen vehicle at a time past the station. Animate loops these steps: it
 * hides every vehicle and waits a random time of up to vehicleSparsity seconds. It then picks a
 * vehicle and a direction, plays the matching crossing animation and engine sound at the combined
 * speed, and waits until the crossing is over. LateUpdate adds vibration to the current vehicle
 * and aims the shadow at its wheels. The object is deactivated in the basement and during the
 * hallway story; reactivating it restarts Animate through OnEnable.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Body, wheels and glare are switched together; the active getter reads only the body.
/// </summary>
[System.Serializable]
public class GasStationVehicle {
	public GameObject body;
	public GameObject wheels;
	public GameObject glare;
	public float vibration;
	public float speed = 1f;
	
	public bool active {
		get {
			return body.activeInHierarchy;
		}
		set {
			body.SetActive(value);
			wheels.SetActive(value);
			glare.SetActive(value);
		}
	}
}

public class GasStationTraffic : MonoBehaviour {
	
	public GasStationVehicle[] vehicles;
	public Transform shadow;
	
	[HideInInspector]
	public GasStationVehicle vehicle;
	
	public float vehicleSparsity = 10f;
	public float vehicleSpeed = 1f;
	
	protected float direction;
	
	protected Noise1 noise1;
	
	protected bool shadowEnabled = true;
	
	public GasStationTraffic() {
	}
	
	/// <summary>
	/// Triangle curve over the current crossing: 0 at both ends and 1 halfway. For example, t =
	/// 0.25 gives 1 − |0.5 − 1| = 0.5.
	/// </summary>
	public float intensity {
		get {
			float t;
			if (direction < 0f) {
				t = animation["GasStationTrafficRightToLeft"].normalizedTime;
			}
			else {
				t = animation["GasStationTrafficLeftToRight"].normalizedTime;
			}
			return 1f - Mathf.Abs(t * 2f - 1f);
		}
	}
	
	public void Awake() {
		// A vehicle is assigned here so LateUpdate has a target before Animate picks one. This
		// requires vehicles to be non-empty.
		vehicle = vehicles[0];
		
		direction = 1f;
		
		shadow = transform.Find("VehicleShadow");
		
		noise1 = new Noise1(2);
		// Sets the two noise samples to 0 and 1 in place of whatever the constructor produced.
		noise1.samples[0] = 0f;
		noise1.samples[1] = 1f;
		
		animation.playAutomatically = false;
		// Nothing plays until Animate starts a crossing.
		animation.Stop();

	}
	
	public void Start() {
		for (int i = 0; i < vehicles.Length; i++) {
			vehicles[i].active = false;
		}
		
		EventManager.AddEventListener("enter-gas-station-basement", ()=>{
			gameObject.SetActive(false);
		});
		
		EventManager.AddEventListener("exit-gas-station-basement", ()=>{
			gameObject.SetActive(true);
		});
		
		
		EventManager.AddEventListener("start-hallway-story", ()=>{
			gameObject.SetActive(false);
		});
		
		EventManager.AddEventListener("end-hallway-story", ()=>{
			gameObject.SetActive(true);
		});
		
		
		// Tagging the engine sound "surface" puts it under the same fades GasStationSounds applies
		// to that tag.
		AudioManager.RegisterSound(transform.Find("Vehicle").audio, 0.3f).tags.Add("surface");

	}
	
	public void OnEnable() {
		StartCoroutine(Animate());
	}
	
	public void LateUpdate() {
		shadow.gameObject.SetActive(shadowEnabled);
		if (shadowEnabled) {
			shadow.LookAt(vehicle.wheels.transform.position + Vector3.up);
		}
		if (vehicle.active) {
			// The offset is scaled by the vehicle's vibration, so a vibration of 0 leaves the
			// vehicle steady.
			float noise = noise1.Linear(Time.time * 8f) * vehicle.vibration;
			vehicle.body.transform.Translate(new Vector3(0f, 0f, noise));
			vehicle.glare.transform.Translate(new Vector3(0f, 0f, noise));
		}
		
	}
	
	public void DuskLighting() {
		shadowEnabled = true;
		foreach (GasStationVehicle vehicle in vehicles) {
			vehicle.body.renderer.material.SetFloat("_Albedo", 1f);
			vehicle.wheels.renderer.material.SetFloat("_Albedo", 1f);
		}
	}
	
	public void NightLighting() {
		shadowEnabled = false;
		foreach (GasStationVehicle vehicle in vehicles) {
			vehicle.body.renderer.material.SetFloat("_Albedo", 0.5f);
			vehicle.wheels.renderer.material.SetFloat("_Albedo", 0.5f);
		}
	}

	protected IEnumerator Animate() {
		while (gameObject.activeInHierarchy) {
			
			for (int i = 0; i < vehicles.Length; i++) {
				 vehicles[i].active = false;
			}
			
			yield return new WaitForSeconds(Random.value * vehicleSparsity);
		
			vehicle = vehicles[(int) (Random.value * vehicles.Length)];
			vehicle.active = true;
			
			// The direction is a value from −1 to 1, and only its sign matters. Negative values
			// choose right-to-left.
			direction = Random.value * 2f - 1f;
			string animationName;
			if (direction < 0f) {
				animationName = "GasStationTrafficRightToLeft";
			}
			else {
				animationName = "GasStationTrafficLeftToRight";
			}
			
			AnimationState anim = animation[animationName];
			anim.time = 0f;
			anim.speed = vehicle.speed * vehicleSpeed;
			
			animation.Stop();
			animation.Play(animationName);
			
			AudioSource vehicleAudio = transform.Find("Vehicle").audio;
			vehicleAudio.Play();
			vehicleAudio.pitch = vehicle.speed * vehicleSpeed;
			// Slow crossings get a louder engine. For example, speed 0.5 × vehicleSpeed 0.5 =
			// 0.25, which is below 0.3, so the volume becomes 0.6.
			if (vehicle.speed * vehicleSpeed < 0.3f) {
				vehicleAudio.volume = 0.6f;
			}
			else {
				vehicleAudio.volume = 0.3f;
			}
			
			// The wait is the clip length divided by the speed, so a 4-second clip at speed 0.5
			// takes 8 seconds.
			yield return new WaitForSeconds(anim.length / (vehicle.speed * vehicleSpeed));
		}
	}
	
}
