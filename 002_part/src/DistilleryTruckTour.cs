/*
 * Runs a scripted truck tour driven by named events. Listeners registered in Start set target
 * levels for the door, engine rumble, headlights, hazards, cab lights, wipers and camera zoom.
 * Update eases each current level toward its target every frame and writes it into transforms,
 * material values and a light. Update does nothing until OnStartTruckTour sets tourActive, and
 * OnEndTruckTour clears it again. Entering and leaving the truck is a chain of callbacks on the
 * doolittle character: walk to the door, open it, wait a second, step in, and the reverse on exit.
 * A looping coroutine re-arms the hazard pulse that Update decays, and LateUpdate makes the
 * character inside shake with the truck body.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

public class DistilleryTruckTour : MonoBehaviour
{
    /// <summary>
    /// Shared instance, set in Awake by the first DistilleryTruckTour to wake; later instances do
    /// not replace it.
    /// </summary>
    public static DistilleryTruckTour main;

    public CharacterManager conway;
    public CharacterManager shannon;
    public CharacterManager doolittle;

    public Actor shuttleInteractionActor;

    public Transform body;
    public Transform hazards;
    public Transform hazardsGlow1;
    public Transform hazardsGlow2;
    public Transform hazardsProjected;
    public Transform hazardsBulbs;
    /// <summary>
    /// Hazard pulses per second. The Hazards coroutine re-arms the pulse every 1/hazardsTimeScale
    /// seconds and Update drains it at hazardsTimeScale per second, so each pulse fades out just as
    /// the next begins.
    /// </summary>
    public float hazardsTimeScale = 1f;
    public Transform cab;
    public Transform door;
    public Transform doorStand;
    public Transform insideStand;

    public Transform insidePoi;
    public Transform insideFinishStand;
    public Transform doolittleInsidePoi;

    public Transform wiperLeft;
    public Transform wiperRight;

    public Transform glow;
    public Transform headlights;
    public Light lightSource;

    public Transform backOfTruckPosition;
    public Transform radioPosition;
    public Transform tiresPosition;
    public Transform frontOfTruckPosition;
    public Transform afterTourPosition;

    protected Noise1 noise1;
    /// <summary>
    /// Pulse level set to 1 by Hazards and decayed toward 0 in Update; it is only written to the
    /// hazard materials while the tour is active.
    /// </summary>
    protected float hazardIntensity;

    /// <summary>
    /// Skeleton root of doolittle, found in Start; LateUpdate offsets it while doolittle is inside.
    /// </summary>
    protected Transform doolittleRoot;

    [HideInInspector]
    public bool tourActive;

    /// <summary>
    /// True from the moment EnterTruck starts the walk until OnCompleteInside finishes the exit, so
    /// repeated enter events are ignored and ExitTruck only acts after an entry has begun.
    /// </summary>
    [HideInInspector]
    public bool insideTruck;
    /// <summary>
    /// True only between stepping in and the door closing on exit; gates the rumble offset in
    /// LateUpdate.
    /// </summary>
    [HideInInspector]
    public bool doolittleInside;
    /// <summary>
    /// Current, target and velocity values: the public On/Off and Open/Close methods only set a
    /// target of 0 or 1, and Update moves the current value toward it, so changes are gradual and
    /// can reverse midway.
    /// </summary>
    protected float doorTime;
    protected float doorTimeTarget;
    protected float doorTimeVelocity;
    protected float rumbleTime;
    protected float rumbleTimeTarget;
    protected float rumbleTimeVelocity;
    protected float lightTime;
    protected float lightTimeTarget;
    protected float hazardsTime;
    protected float hazardsTimeTarget;
    protected float cabTime;
    protected float cabTimeTarget;
    /// <summary>
    /// wipers says whether the blades sweep; wipersWait requests a toggle that Update applies only
    /// when the sweep is at rest.
    /// </summary>
    protected bool wipers;
    protected bool wipersWait;
    protected CameraControl truckControl;
    protected float fov;
    protected float fovTarget;
    protected float fovVelocity;
    /// <summary>
    /// Wiper sweep this frame and last frame, compared in Update to detect the start of each
    /// stroke.
    /// </summary>
    protected float wipersPosition;
    protected float lastWipersPosition;
    /// <summary>
    /// Accumulated zoom in 0..1, raised by 1/7 per truck-tour-zoom event and copied into fovTarget.
    /// </summary>
    [HideInInspector]
    public float zoomAmount;

    public void Awake()
    {
        if (!main)
            main = this;
    }

    public void Start()
    {
        noise1 = new Noise1(2);
        noise1.samples[0] = 0f;
        noise1.samples[1] = 1f;

        // Started here and never stopped, so the hazard pulse keeps cycling even outside the tour.
        StartCoroutine(Hazards());

        // Hidden until doolittle steps inside the truck.
        doolittleInsidePoi.gameObject.SetActive(false);
        doolittleRoot = doolittle.transform.Find("SkeletonArmature/root");

        EventManager.AddEventListener("start-truck-tour", OnStartTruckTour);
        EventManager.AddEventListener("end-truck-tour", OnEndTruckTour);

        EventManager.AddEventListener("truck-tour-enter", EnterTruck);
        EventManager.AddEventListener("truck-tour-lights-on", LightsOn);
        EventManager.AddEventListener("truck-tour-hazards-on", HazardsOn);
        EventManager.AddEventListener("truck-tour-cab-lights-on", CabLightsOn);
        EventManager.AddEventListener("truck-tour-wipers-on", WipersOn);
        EventManager.AddEventListener("truck-tour-start-engine", StartEngine);
        EventManager.AddEventListener("truck-tour-exit", ExitTruck);
        EventManager.AddEventListener("truck-tour-lights-off", LightsOff);
        EventManager.AddEventListener("truck-tour-hazards-off", HazardsOff);
        EventManager.AddEventListener("truck-tour-cab-lights-off", CabLightsOff);
        EventManager.AddEventListener("truck-tour-wipers-off", WipersOff);
        EventManager.AddEventListener("truck-tour-stop-engine", StopEngine);
        EventManager.AddEventListener("truck-tour-move-back", OnMoveToBackOfTruck);
        EventManager.AddEventListener("truck-tour-move-front", OnMoveToFrontOfTruck);
        EventManager.AddEventListener("truck-tour-move-radio", OnMoveToRadio);
        EventManager.AddEventListener("truck-tour-move-tires", OnMoveToTires);
        EventManager.AddEventListener("truck-tour-move-after", OnMoveToAfterTour);
        EventManager.AddEventListener("vignette-darken", OnVignetteDarken);
        EventManager.AddEventListener("tear-down-truck-tour", OnTearDownTruckTour);
        EventManager.AddEventListener("truck-tour-zoom", OnTruckTourZoom);

        // Camera control whose fieldOfView Update drives from the zoom level.
        truckControl = CameraRig.main.controls["Truck"];

        // Starts every light and glow dark, since Update writes nothing until the tour is active.
        lightSource.intensity = 0f;
        glow.renderer.material.SetFloat("_Albedo", 0f);
        headlights.renderer.material.SetFloat("_Albedo", 0f);
        cab.renderer.material.SetFloat("_Emit", 0f);
		hazardsBulbs.renderer.material.SetFloat("_Albedo", 0f);
		hazardsGlow1.renderer.material.SetFloat("_Albedo", 0f);
		hazardsGlow2.renderer.material.SetFloat("_Albedo", 0f);
		hazardsProjected.renderer.material.SetFloat("_Albedo", 0f);
	}

    private int vignetteCounter = 0;

    public void Update()
    {
        // Outside the tour nothing animates; every value keeps whatever it last was.
        if (!tourActive)
            return;

        doorTime = Maths.AccelerateTowards(doorTime, doorTimeTarget, ref doorTimeVelocity, 3f);
        rumbleTime = Maths.AccelerateTowards(rumbleTime, rumbleTimeTarget, ref rumbleTimeVelocity, 3f);

        // Linear fades at 6 units per second, so switching lights, hazards or cab lights from 0 to
        // 1 takes about 1/6 second.
        lightTime = Mathf.MoveTowards(lightTime, lightTimeTarget, Time.deltaTime * 6f);

        hazardsTime = Mathf.MoveTowards(hazardsTime, hazardsTimeTarget, Time.deltaTime * 6f);

        cabTime = Mathf.MoveTowards(cabTime, cabTimeTarget, Time.deltaTime * 6f);

        // The noise sample is doubled, shifted by -1 and scaled by 0.008 and the rumble level, so
        // the body bobs vertically only while the rumble level is above 0.
        float rumbleOffset = (noise1.Linear(Time.time * 8f) * 2f - 1f) * 0.008f * rumbleTime;
        body.localPosition = new Vector3(0f, rumbleOffset, 0f);

        hazardIntensity = Mathf.MoveTowards(hazardIntensity, 0f, Time.deltaTime * hazardsTimeScale);

        // Doubling and clamping keeps the hazards fully lit for the first half of each pulse, then
        // fading. With hazardsTimeScale 1: at 0.25 s the intensity 0.75 gives 1, at 0.75 s the
        // intensity 0.25 gives 0.5. hazardsTime then fades the whole effect in or out.
        float hazTime = (Mathf.Clamp01(hazardIntensity * 2f)) * hazardsTime;
        hazards.renderer.material.SetFloat("_Albedo", hazTime);
        hazardsBulbs.renderer.material.SetFloat("_Albedo", hazTime);
		hazardsGlow1.renderer.material.SetFloat("_Albedo", hazTime);
		hazardsGlow2.renderer.material.SetFloat("_Albedo", hazTime);
		hazardsProjected.renderer.material.SetFloat("_Albedo", hazTime);

        // The light intensity runs 0..2 while the glow materials run 0..1.
        lightSource.intensity = lightTime * 2f;
        glow.renderer.material.SetFloat("_Albedo", lightTime);
        headlights.renderer.material.SetFloat("_Albedo", lightTime);

        Vector3 doorPos = door.localPosition;
        // The door slides up by as much as 1.1 units as doorTime reaches 1.
        doorPos.y = doorTime * 1.1f;
        door.localPosition = doorPos;
        door.renderer.material.SetFloat("_Emit", cabTime);
        cab.renderer.material.SetFloat("_Emit", cabTime);

        // Triangle wave with a 2.5 second period: 0 at the start, 1 halfway through, 0 again at
        // the end. At 0.625 s the repeat value is 0.25, giving 1 - 0.5 = 0.5.
        float wiperTime = 1f - Mathf.Abs(Mathf.Abs(Mathf.Repeat((Time.time * 0.4f), 1f) - 0.5f) * 2f);
        float wiperLerp = Lerp.EaseInOut(0f, 1f, wiperTime, 0.5f, 0.5f);

        // Both checks wait for wiperLerp to be 0, so the wipers start and stop at the rest
        // position. The first check clears wipersWait, so the second cannot undo a start in the
        // same frame.
        if (wipersWait && !wipers && wiperLerp == 0f)
        {
            wipersWait = false;
            wipers = true;
        }

        if (wipersWait && wipers && wiperLerp == 0f)
        {
            wipersWait = false;
            wipers = false;
        }

        // While the wipers are off, useWipers zeroes the sweep, so the blades stay at rest even
        // though wiperLerp keeps cycling.
        float useWipers = (wipers ? 1 : 0);
        wipersPosition = wiperLerp * useWipers;

        // Rising edge from rest: fires once at the start of each sweep.
        if (wipersPosition > 0f && lastWipersPosition == 0f)
        {
            OnWipersStroke();
            EventManager.TriggerEvent("truck-tour-wiper-stroke");
        }

        lastWipersPosition = wipersPosition;

        // The right blade swings further (120 degrees) than the left (90 degrees).
        wiperLeft.localEulerAngles = new Vector3(0f, wiperLerp * -90f * useWipers, 0f);
        wiperRight.localEulerAngles = new Vector3(0f, wiperLerp * -120f * useWipers, 0f);

        // fov runs from 0 to 1 and maps to a field of view from 3 down to 1.75. After three zoom
        // events the target is 3/7 ≈ 0.43, which gives about 2.46 once reached.
        fov = Maths.AccelerateTowards(fov, fovTarget, ref fovVelocity, 0.1f, 0.01f);
        truckControl.fieldOfView = Mathf.Lerp(3f, 1.75f, fov);
    }

    public void LateUpdate()
    {
        // Runs after Update and animation, so it overrides the animated root: the root's local z
        // follows the body's vertical rumble, making doolittle shake with the truck.
        if (doolittleInside)
        {
            doolittleRoot.localPosition = new Vector3(0f, 0f, body.localPosition.y);
        }
    }

    public void OpenDoor()
    {
        doorTimeTarget = 1f;
    }

    public void CloseDoor()
    {
        doorTimeTarget = 0f;
    }

    public void StartEngine()
    {
        rumbleTimeTarget = 1f;
    }

    public void StopEngine()
    {
        rumbleTimeTarget = 0f;
    }

    public void LightsOn()
    {
        lightTimeTarget = 1f;
    }

    public void LightsOff()
    {
        lightTimeTarget = 0f;
    }

    public void HazardsOn()
    {
        hazardsTimeTarget = 1f;
    }

    public void HazardsOff()
    {
        hazardsTimeTarget = 0f;
    }

    public void CabLightsOn()
    {
        cabTimeTarget = 1f;
    }

    public void CabLightsOff()
    {
        cabTimeTarget = 0f;
    }

    /// <summary>
    /// Does nothing if the wipers already run; otherwise requests a start at the next rest point.
    /// </summary>
    public void WipersOn()
    {
        if (!wipers)
            wipersWait = true;
    }

    /// <summary>
    /// If the wipers run, requests a stop at the next rest point; if not, cancels any start still
    /// waiting.
    /// </summary>
    public void WipersOff()
    {
        if (wipers)
            wipersWait = true;
        else
            wipersWait = false;
    }

    /// <summary>
    /// Starts the entry chain: walk to doorStand, then OnDoorStand, then OnStepInside one second
    /// later.
    /// </summary>
    public void EnterTruck()
    {
        if (!insideTruck)
        {
            insideTruck = true;
            doolittle.ClearMove();
            doolittle.MoveTo(doorStand, OnDoorStand);
        }
    }

    /// <summary>
    /// Sets doolittle's mobility to 0 until OnCompleteInside clears it, and steps in one second
    /// after the door starts rising.
    /// </summary>
    public void OnDoorStand()
    {
        OpenDoor();
        doolittle.SetMobility(0f);
        StartCoroutine(TimeUtils.Delay(OnStepInside, 1f));
    }

    /// <summary>
    /// From here LateUpdate applies the rumble to doolittle, and the inside point of interest is
    /// shown.
    /// </summary>
    public void OnStepInside()
    {
        doolittle.MoveTo(insideStand, OnInside);
        doolittle.LookAt(insidePoi);
        doolittleInside = true;
        doolittleInsidePoi.gameObject.SetActive(true);
    }

    public void OnInside()
    {
    }

    /// <summary>
    /// Reverse chain: walk to doorStand, then OnDoorClose, then one second later walk to
    /// insideFinishStand and finish in OnCompleteInside.
    /// </summary>
    public void ExitTruck()
    {
        if (insideTruck)
        {
            doolittle.ClearLook();
            doolittle.MoveTo(doorStand, OnDoorClose);
        }
    }

    /// <summary>
    /// Stops the rumble offset and hides the inside point before closing the door.
    /// </summary>
    public void OnDoorClose()
    {
        doolittleInside = false;
        doolittleInsidePoi.gameObject.SetActive(false);
        CloseDoor();
        StartCoroutine(TimeUtils.Delay(() =>
            { doolittle.MoveTo(insideFinishStand, OnCompleteInside); }, 1f));
    }

    /// <summary>
    /// Ends the exit chain; only now can EnterTruck run again.
    /// </summary>
    public void OnCompleteInside()
    {
        doolittle.ClearMobility();
        insideTruck = false;
    }

    /// <summary>
    /// Locks the marker and lets Update run through tourActive. It suppresses the shuttle
    /// interaction, makes conway lead with shannon following, and sends conway to the front of the
    /// truck.
    /// </summary>
    public void OnStartTruckTour()
    {
        Marker.main.Lock();
        EventManager.TriggerEvent("disable-tour-blocking");
        tourActive = true;
        shuttleInteractionActor.suppress = true;
        conway.ClearMove();
        shannon.ClearMove();
        conway.ClearFollow();
        shannon.Follow(conway);
        conway.MoveTo(frontOfTruckPosition, null);
        Cursor.main.EnterScreenSpace();
    }

    /// <summary>
    /// Records the sequence as completed and reverses the changes made in OnStartTruckTour. It
    /// restores the chain in which conway follows shannon, who follows doolittle.
    /// </summary>
    public void OnEndTruckTour()
    {
        GameStateManager.main.SetGameVar("distillery-completed-truck-sequence", "true", true);
        EventManager.TriggerEvent("enable-tour-blocking");
        tourActive = false;
        Marker.main.Unlock(false);
        shuttleInteractionActor.suppress = false;
        conway.ClearMove();
        shannon.ClearMove();
        conway.Follow(shannon);
        shannon.Follow(doolittle);
        Cursor.main.ExitScreenSpace();
        EventManager.TriggerEvent("enable-degauss");
    }

    /// <summary>
    /// The wait is read on each loop, so a change to hazardsTimeScale takes effect from the next
    /// pulse.
    /// </summary>
    public IEnumerator Hazards()
    {
        while (true)
        {
            hazardIntensity = 1f;
            yield return new WaitForSeconds(1f / hazardsTimeScale);
        }
    }

    /// <summary>
    /// Each move handler cancels conway's current move before giving the new spot, so a later event
    /// overrides an earlier one.
    /// </summary>
    private void OnMoveToBackOfTruck()
    {
        conway.ClearMove();
        conway.MoveTo(backOfTruckPosition, null);
    }

    private void OnMoveToFrontOfTruck()
    {
        conway.ClearMove();
        conway.MoveTo(frontOfTruckPosition, null);
    }

    private void OnMoveToRadio()
    {
        conway.ClearMove();
        conway.MoveTo(radioPosition, null);
    }

    private void OnMoveToTires()
    {
        conway.ClearMove();
        conway.MoveTo(tiresPosition, null);
    }

    private void OnMoveToAfterTour()
    {
        conway.ClearMove();
        conway.MoveTo(afterTourPosition, null);
    }

    /// <summary>
    /// The first and second calls each add 0.2 darkness, the third (counter 2) jumps to full
    /// darkness, and any later call adds 0.2 again.
    /// </summary>
    private void OnVignetteDarken()
    {
        if(vignetteCounter == 2)
            DistilleryStaging.main.IncreaseDarknessTo(1f);
        else
            DistilleryStaging.main.IncrementDarkness(0.2f);

        vignetteCounter += 1;
    }

    /// <summary>
    /// Sets every target to off and starts the exit; the levels only ease down while tourActive is
    /// still true.
    /// </summary>
    private void OnTearDownTruckTour()
    {
        LightsOff();
        HazardsOff();
        CabLightsOff();
        WipersOff();
        StopEngine();
        ExitTruck();
    }

    /// <summary>
    /// Each event adds 1/7, so seven events reach full zoom; further events stay clamped at 1.
    /// </summary>
    public void OnTruckTourZoom()
    {
        fovTarget = zoomAmount = Mathf.Clamp01(zoomAmount + (1f / 7f));
    }

    /// <summary>
    /// Plays this object's audio source once per wiper stroke.
    /// </summary>
    public void OnWipersStroke()
    {
        audio.Play();
    }
}
