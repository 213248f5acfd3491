/*
 * Moves one set of bottles along a conveyor track toward its current bottling stop, laying each
 * bottle along a path of straight runs and two 90-degree bends. Update eases location toward the
 * stop and repositions the armature bones while moving. On starting or stopping, it locks or
 * unlocks its track in DistilleryBottling and fires the stop's event on arrival. Shift advances to
 * the next stop and wraps to the first, where Reset derives fill and visibility from the stop
 * index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DistilleryBottle : MonoBehaviour {
    public static float offsetLength   = 0.5f;
    public static float endpointLength = 6f;    // length of on-ramp and off-ramp
    public static float centerLength   = 14f;   // length from center of bend
    /// <summary>
    /// Equal to a quarter circle of bendRadius, 3 × π/2.
    /// </summary>
    public static float bendLength     = 4.712389f; // length of bend
    public static float bendRadius     = 3.0f;  // radius of bend
    public static float tailLength     = 6f;    // length of extra for fill animation
    public static float trackOffset    = 0.2f;  // distance between tracks
    public static float trackLength    = 41.424778f; // endpointLength + bendLength + centerLength + bendLength + endpointLength + tailLength


    /// <summary>
    /// Cumulative distances where each path segment ends; with the default lengths they are 6,
    /// about 10.71, 24.71 and 29.42.
    /// </summary>
    protected float waypoint1;
    protected float waypoint2;
    protected float waypoint3;
    protected float waypoint4;

    /// <summary>
    /// Velocity carried between frames by AccelerateTowards; exactly zero is treated as idling.
    /// </summary>
    protected float locationVelocity = 0f;

    [HideInInspector]
    public int track;
    [HideInInspector]
    public float location;
    [HideInInspector]
    public DistilleryBottlingStop stop;
    [HideInInspector]
    public bool idling;
    [HideInInspector]
    public float fill;
    [HideInInspector]
    public float visibility;

    [HideInInspector]
    public Transform[] bottleSet;
        
    protected Transform bottleArt;

    public void Awake() {
        waypoint1 = endpointLength;
        waypoint2 = waypoint1 + bendLength;
        waypoint3 = waypoint2 + centerLength;
        waypoint4 = waypoint3 + bendLength;

        idling = true;

        bottleArt = transform.Find("BottleSet");

        Transform armature = transform.Find("Armature");
        // Each child of the armature drives one bottle; bone i trails the set's location by i ×
        // offsetLength.
        bottleSet = new Transform[armature.childCount];
        for(int i=0; i<bottleSet.Length; ++i) {
            bottleSet[i] = armature.GetChild(i);
        }

        // shader is being overly conservative when selecting automatic quality levels
        bottleArt.GetComponent<SkinnedMeshRenderer>().quality = SkinQuality.Bone1;
    }

    public void Start() {
    }

    public void Reset() {
        if(stop.index >= 3) { // fill bottles at Cooling
            fill = 1.0f;
        } else {
            fill = 0.0f;
        }

        if(stop.index >= 8) { // make milling barrels visible
            visibility = 2.0f; // two, this elsewhere mean "instant" :-(
        } else if(stop.index >= 5) { // make ovens visible
            visibility = 1.0f;
        } else {
            visibility = 0.0f;
        }
    }

    public void Shift() {
        // Leaving the last stop restarts at stop 0 with location 0, so the bottles jump back
        // instead of easing, and Reset reapplies fill and visibility.
        if(stop.index == DistilleryBottling.main.stops.Length-1) { // Return -> Barrel Stack
            stop = DistilleryBottling.main.stops[0];
            location = 0f;
            Reset();
        } else {
            stop = DistilleryBottling.main.stops[stop.index + 1];
        }
    }

    public void Update() {
        location = Maths.AccelerateTowards(this.location, stop.location, ref locationVelocity, 1.0f, 0.5f);

        bool wasIdling = idling;
        // Comparing idle state before and after the update makes the lock fire once when motion
        // starts and the unlock and event fire once when it stops.
        idling = (locationVelocity == 0f);

        if(!idling) UpdateBottlePositions();

        if(!idling && wasIdling) {
            DistilleryBottling.main.LockTrack(track);
        }

        if(idling && !wasIdling) {
            if(stop.eventNamePrefix.Length > 0) {
                // The event name is the stop's prefix followed by the track number, so each track
                // gets its own event; an empty prefix fires nothing.
                EventManager.TriggerEvent(stop.eventNamePrefix+track.ToString());
            }
            DistilleryBottling.main.UnlockTrack(track);
        }

        // Fill and visibility go to the first material every frame, even while idle.
        bottleArt.renderer.materials[0].SetFloat("_WhiskeyFill", fill);
        bottleArt.renderer.materials[0].SetFloat("_Visibility", visibility);
    }

    public void UpdateBottlePositions() {
        // Tracks above 0 bend on the outer radius 3.2; track 0 and below bend on the inner 2.8.
        float turnRadius = bendRadius + (track > 0 ? trackOffset : -trackOffset);

        for(int i=0; i<bottleSet.Length; ++i) {
            Transform bottle = bottleSet[i];
            float t = 0;
            // With offsetLength 0.5, bone 3 sits 1.5 behind location and may still be on an
            // earlier segment.
            float bottleLocation = location - i*offsetLength;
            if(bottleLocation < waypoint1) {
                t = bottleLocation / (waypoint1);
                bottle.localEulerAngles = Vector3.zero;
                bottle.localPosition = new Vector3(-turnRadius, 0f,
                                                           Mathf.Lerp(0f,endpointLength, t));
            } else if(bottleLocation >= waypoint1 && bottleLocation < waypoint2) {
                // Inside a bend, the bone is placed at the segment's start and rotated about the
                // bend center by 0 to 90 degrees in proportion to progress.
                t = (bottleLocation-waypoint1) / (waypoint2 - waypoint1);
                bottle.localPosition = new Vector3(-turnRadius, 0f, endpointLength);
                bottle.localEulerAngles = new Vector3(0f,0f,0f);
                bottle.RotateAround(transform.parent.TransformPoint(new Vector3(0,0,endpointLength)), Vector3.up,
                                    Mathf.Lerp(0f, 90f, t));
            } else if(bottleLocation >= waypoint2 && bottleLocation < waypoint3) {
                t = (bottleLocation-waypoint2) / (waypoint3 - waypoint2);
                bottle.localEulerAngles = new Vector3(0,90,0);
                bottle.localPosition = new Vector3(Mathf.Lerp(0f,centerLength,t), 0f,
                                                           endpointLength + turnRadius);
            } else if(bottleLocation >= waypoint3 && bottleLocation < waypoint4) {
                t = (bottleLocation-waypoint3) / (waypoint4 - waypoint3);
                bottle.localPosition = new Vector3(centerLength, 0f,
                                                           endpointLength + turnRadius);
                bottle.localEulerAngles = new Vector3(0f,90f,0f);
                bottle.RotateAround(transform.parent.TransformPoint(new Vector3(centerLength,0,endpointLength)), Vector3.up,
                                    Mathf.Lerp(0f, 90f, t));
            } else if(bottleLocation >= waypoint4) {
                // The final run goes back from endpointLength to -tailLength; past trackLength t
                // exceeds 1, but Mathf.Lerp clamps it so the bone stays at the end.
                t = (bottleLocation - waypoint4) / (trackLength - waypoint4);
                bottle.localEulerAngles = new Vector3(0,180,0);
                bottle.localPosition = new Vector3(centerLength + turnRadius, 0f,
                                                           Mathf.Lerp(endpointLength, -tailLength, t));
            }
        }
    }
}

[Serializable]
public class DistilleryBottlingStop {
    [HideInInspector]
    public int index;
    public string name;
    public string eventNamePrefix;
    public float location;
}
