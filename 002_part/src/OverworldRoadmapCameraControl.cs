using UnityEngine;

/*
 * Handles the horizontal movement and the rotation of the camera
 */
public class OverworldRoadmapCameraControl : MonoBehaviour {

  //Variables that control how the truck's movement affects the rotation of the camera
  //Higher values result in a tilt that's more sensitive to the truck's speed, and is less smooth when it eases in and out.
  public float tilt = 10.0f;

  public float smoothTime = 3f;

  public Transform target;
  public NavMeshAgent agent;
  public static OverworldRoadmapCameraControl main;
  
  protected float rotation;
  protected float rotationVelocity;
  protected Vector3 originalRotation;
  private float originalHeight;
  private Vector3 velocity;

  private void Awake() {
    main = this;
    originalHeight = this.transform.position.y;
    originalRotation = this.transform.localEulerAngles;
  }

  /// <summary>
  /// Run in LateUpdate so the camera follows where the truck has moved this frame.
  /// </summary>
  private void LateUpdate() {

    Vector3 targetPos = target.position;

    //lock camera y height to constant
    targetPos.y = originalHeight;

    // Height is kept fixed so only the horizontal position follows the target.
    transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothTime);

    //turn the opposite way as the truck if it's heading left or right
    Vector3 relativeVelocity = Camera.main.transform.InverseTransformDirection(agent.velocity);
    // Zero sideways velocity counts as rightward, so the sign is never 0.
    float horizSign = relativeVelocity.x < 0 ? -1 : 1;

    // define the target rotation angle
    this.rotation = Mathf.SmoothDamp(this.rotation, horizSign * tilt * agent.velocity.magnitude, ref this.rotationVelocity, 3f);

    Vector3 angles = originalRotation;
    angles.y += this.rotation;
    this.transform.localEulerAngles = angles;
  }

  /*
   * Called once at the start of the level
   * Start position is always the same
   */
  public void SetPosition(Vector3 targetPosition) {
    Vector3 tP = targetPosition;
    tP.y = this.originalHeight;
    this.transform.position = tP;
  }

}
