/*
 * Runs a vector-display simulation. It holds named scenes and activates one at a time. Each frame
 * it pushes camera matrices and fog to global shader values, eases the display's beam toward a
 * slowed state after idle time, and clears ghosting once the camera stops moving. Reset restores
 * the display and noise defaults and deactivates every scene. Load resets first, then activates
 * the matching scene and re-sends Start to its root. Other components reach it through the static
 * main.
 */
using UnityEngine;

public class XanaduSimulation : MonoBehaviour {
  public bool autoClearGhosting = true;
  public float fogFar = 100;
  public float delayBeforeSlowdown = 10;
  public float slowdownPitchAdjustment = -0.05f;
  public float slowdownPitchChangeRate = 0.05f;

  public static XanaduSimulation main;
  public Camera simulationCamera;
  public bool glitched;
  public string glitchedSuffix;
  public bool fog;
  public float fogNear;
  public float defaultBeamScale;
  public float defaultBeamSpeed;
  public float defaultNoiseLevel;
  public float defaultNoiseScale;
  public float defaultNoiseSpeed;
  public XanaduScene[] scenes;
  [HideInInspector]
  public XanaduScene activeScene;
  [HideInInspector]
  public bool suppressSlowdown;

  protected Vector3 lastCameraPosition;
  protected Vector3 lastCameraForward;
  protected Vector3 lastCameraUp;
  protected float lastCameraFov;
  protected float idleTimeout;
  protected bool hasCleared;
  protected bool suppressAutoClear;
  protected float slowdown;
  protected float slowdownVelocity;
  protected float targetSlowdown;
  float slowdownDelayTimer;
  float pitchChange;

  public void Awake () {
    if (!main) {
      main = this;
    }
  }

  public void Start () {
    Reset();

    DebugManager.main.AddKey(KeyCode.G, () => { glitched = !glitched; });
    DebugManager.main.AddKey(KeyCode.Alpha0, Reset);
    DebugManager.main.AddKey(KeyCode.Alpha1, () => { Load("title-xanadu", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Alpha2, () => { Load("title-road", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Alpha3, () => { Load("title-forest", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Alpha4, () => { Load("title-hole", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Alpha5, () => { Load("title-bedquilt", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Alpha6, () => { Load("title-tunnels", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Alpha7, () => { Load("title-crystal", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Alpha8, () => { Load("title-building", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Alpha9, () => { Load("title-hotmk", 1.5f); });
    DebugManager.main.AddKey(KeyCode.Q, () => { Load("rip", 1.5f); });
    DebugManager.main.AddKey(KeyCode.W, () => { Load("pdp", 1.5f); });
    DebugManager.main.AddKey(KeyCode.E, () => { Load("resources", 1.5f); });
  }

  public void Reset () {
    activeScene = null;
    autoClearGhosting = true; // monkey with this bool in order to suppress auto-clear
    suppressSlowdown = false;

    // Every root is switched off so that only the scene Load picks ends up visible.
    foreach (XanaduScene scene in scenes)
      scene.root.SetActive(false);

    XanaduDisplay.main.brightness = 1;
    XanaduDisplay.main.ghosting = 1;

    XanaduDisplay.main.beamScale = defaultBeamScale;
    XanaduDisplay.main.beamSpeed = defaultBeamSpeed;

    XanaduNoise.main.SetScale(defaultNoiseScale);
    XanaduNoise.main.SetSpeed(defaultNoiseSpeed);
    XanaduNoise.main.SetLevel(defaultNoiseLevel);

    simulationCamera.transform.position = Vector3.zero;
    simulationCamera.transform.rotation = Quaternion.identity;

    // Reset also drops any pending slowdown, so the beam eases back toward its defaults.
    Speedup();
  }

  public void Load (string name) {
    Reset();

    // suppress clear for first frame after loading
    suppressAutoClear = true;

    if (glitched) {
      string glitchedName = name + glitchedSuffix;
      // If several scenes share a name, the last match in the array wins.
      foreach (XanaduScene scene in scenes) {
        if (scene.name == glitchedName)
          activeScene = scene;
      }
    }

    // Reset has just nulled activeScene, so this runs when not glitched or when no glitched
    // variant exists.
    if (activeScene == null) {
      foreach (XanaduScene scene in scenes) {
        if (scene.name == name)
          activeScene = scene;
      }
    }

    // An unknown name leaves every scene off and fires no event.
    if (activeScene != null) {
      activeScene.root.SetActive(true);
      // Unity runs Start only once by itself, so re-sending it lets a reloaded scene set up the
      // camera and display again.
      activeScene.root.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
      EventManager.TriggerEvent("xanadu-scene-loaded");
    }
  }

  public void Load (string name, float delay, bool delayIfBlank = false) {
    // With nothing showing and delayIfBlank false, the scene loads at once. Otherwise the display
    // goes blank and the load follows delay seconds later; for example, pressing Q while a scene
    // is up gives 1.5 s of blank, then "rip".
    if (activeScene == null && !delayIfBlank) {
      Load(name);
    }
    else {
      Reset();
      XanaduDisplay.main.ClearGhosting(false);
      StartCoroutine(TimeUtils.Delay(() => { Load(name); }, delay));
    }
  }

  public void Speedup () {
    targetSlowdown = 0;
  }

  public void Slowdown () {
    targetSlowdown = 1;
  }

  public void Update () {
    // The timer climbs one unit per second toward delayBeforeSlowdown, for example 10 s. It holds
    // the target at zero until then, and a mouse click restarts it.
    slowdownDelayTimer = Mathf.MoveTowards(slowdownDelayTimer, delayBeforeSlowdown, Time.deltaTime);
    if (slowdownDelayTimer < delayBeforeSlowdown) {
      targetSlowdown = 0;
    }

    if (Input.GetMouseButtonDown(0)) {
      slowdownDelayTimer = 0;
      targetSlowdown = 0;
    }

    if (suppressSlowdown) {
      targetSlowdown = 0;
    }
    else if (targetSlowdown == 0 && slowdown < 0.01f) {
      targetSlowdown = 1;
    }

    // The smooth time is 1 s toward normal but 10 s toward slowed, so the slowdown creeps in and
    // recovers quickly.
    slowdown = Mathf.SmoothDamp(slowdown, targetSlowdown, ref slowdownVelocity, targetSlowdown == 0 ? 1 : 10);

    if (targetSlowdown == 1) {
      // With the defaults, pitchChange reaches -0.05 after one second at 0.05 per second; it
      // returns to zero at one unit per second.
      pitchChange = Mathf.MoveTowards(pitchChange, slowdownPitchAdjustment, Time.deltaTime * slowdownPitchChangeRate);
    }
    else {
      pitchChange = Mathf.MoveTowards(pitchChange, 0, Time.deltaTime);
    }

    // slowdown 0 gives the default values and 1 gives 0.01 and 0.2; for example, a default scale
    // of 1 at slowdown 0.5 gives 0.505.
    XanaduDisplay.main.beamScale = Mathf.Lerp(defaultBeamScale, 0.01f, slowdown);
    XanaduDisplay.main.beamSpeed = Mathf.Lerp(defaultBeamSpeed, 0.2f, slowdown);
  }

  public void LateUpdate () {
    // The object matrix is identity, so the MVP is just the platform-adjusted projection times the
    // view.
    Matrix4x4 gpuProj = GL.GetGPUProjectionMatrix(simulationCamera.projectionMatrix, false);
    Matrix4x4 cameraMatrix = simulationCamera.worldToCameraMatrix;
    Matrix4x4 objectMatrix = Matrix4x4.identity;
    Shader.SetGlobalMatrix("_XanaduMVP", gpuProj * cameraMatrix * objectMatrix);
    Shader.SetGlobalMatrix("_XanaduMV", cameraMatrix * objectMatrix);

    // Without fog, near 0 and far infinity are pushed.
    Shader.SetGlobalFloat("_XanaduFogNear", fog ? fogNear : 0);
    Shader.SetGlobalFloat("_XanaduFogFar", fog ? fogFar : Mathf.Infinity);

    // The pixel sizes are floats, so 1920 by 1080 gives 1.78.
    Shader.SetGlobalFloat("_XanaduAspectCorrection", Camera.main.pixelWidth / Camera.main.pixelHeight);

    if (!suppressAutoClear && autoClearGhosting) {
      // Each change is turned into a per-second rate. Movement, turning, rolling or zooming faster
      // than 0.1 per second restarts the idle timer.
      float clearSpeed = Vector3.Distance(simulationCamera.transform.position, lastCameraPosition) / Time.deltaTime;
      float clearSpeed2 = Vector3.Angle(simulationCamera.transform.forward, lastCameraForward) / Time.deltaTime;
      float clearSpeed3 = Vector3.Angle(simulationCamera.transform.up, lastCameraUp) / Time.deltaTime;
      float clearSpeed4 = Mathf.Abs(simulationCamera.fieldOfView - lastCameraFov) / Time.deltaTime;
      if (clearSpeed > 0.1f || clearSpeed2 > 0.1f || clearSpeed3 > 0.1f || clearSpeed4 > 0.1f) {
        idleTimeout = 0;
        hasCleared = false;
      }
      idleTimeout += Time.deltaTime;
      // After 0.2 s of stillness the ghosting is cleared once. hasCleared stops a repeat until the
      // camera moves again.
      if (idleTimeout > 0.2f && !hasCleared) {
        XanaduDisplay.main.ClearGhosting(false);
        hasCleared = true;
      }
    }

    // The pose is recorded even on suppressed frames. The first check after a load then compares
    // against the new pose rather than the jump the load made.
    lastCameraPosition = simulationCamera.transform.position;
    lastCameraForward = simulationCamera.transform.forward;
    lastCameraUp = simulationCamera.transform.up;
    lastCameraFov = simulationCamera.fieldOfView;

    // The suppression lasts exactly one LateUpdate.
    if (suppressAutoClear) {
      suppressAutoClear = false;
    }
  }
}
