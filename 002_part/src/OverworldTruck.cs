using UnityEngine;

/*
 * The truck that Paul drives in Act 2. 
 */
public class OverworldTruck : MonoBehaviour {

  /// <summary>
  /// Turns agent speed into odometer units per second: 0.023 a frame at 50 frames a second.
  /// </summary>
  public static float odometerScale = 1.15f;

  public static OverworldTruck main;

  public bool trackOdometer = true;
  
  [HideInInspector]
  public NavMeshAgent agent;

  [HideInInspector]
  public float odometer;

  [HideInInspector]
  public float relativeOdometer;

  [HideInInspector]
  public float odometerThisFrame;

  protected float rotation;
  protected float rotationSpeed;
  
  /*
   * The lower this number is, the more the truck puts its front tires into its turns.
   */
  public float rotationFactor = 1f;

  /*
   * The highest amount that the truck can turn the front tires.
   * Setting this lower makes the truck less agile, but can look more natural.
   */
  public float maxRotationSpeed = 1f;

  public void Awake() {
    main = this;
  }

  public void Start() {
    this.agent = GetComponent<NavMeshAgent>();
    // Rotation is driven by hand in Update, so the agent does not turn the truck itself.
    agent.updateRotation = false;

    if(this.trackOdometer) {
      // The odometer is saved as a whole number, so any fractional distance is lost on each scene
      // load.
      this.odometer = GameStateManager.main.GetGameVar("odometer").ToInteger();
      EventManager.AddEventListener("overworld-load-scene", delegate() {
        GameStateManager.main.SetGameVar("odometer", ((int)odometer).ToString());
      });
    }
  }

  public void Update() {

    Vector3 relativeVelocity = Camera.main.transform.InverseTransformDirection(agent.velocity);
    float magVelocity = (agent.velocity.magnitude);
    float horizSign = relativeVelocity.x < 0 ? -1 : 1;

    if(this.trackOdometer) {
      // relativeOdometer starts at zero in each scene, so it counts only distance driven since the
      // scene loaded.
      this.odometerThisFrame = magVelocity * OverworldTruck.odometerScale * Time.deltaTime;
      this.odometer += odometerThisFrame;
      this.relativeOdometer += odometerThisFrame;
    }
    this.rotationSpeed = magVelocity * this.rotationFactor;


    // The turn rate is capped at maxRotationSpeed, and its direction follows the sideways movement
    // as seen by the camera.
    this.rotation += Mathf.Min(this.rotationSpeed, this.maxRotationSpeed) * horizSign * Time.deltaTime;
    // The X angle of 90 lays the truck flat on the map.
    this.transform.localEulerAngles = new Vector3(90, this.rotation, 0);
  }
}
