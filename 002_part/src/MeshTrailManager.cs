/*
 * Measures how far a set of motion points moved in each physics step. The largest movement is
 * turned into a smoothed 0–1 value that sets frameMultiplier on every MeshTrail below this object.
 */
using UnityEngine;

public class MeshTrailManager : MonoBehaviour
{
    public Transform[] motionPoints;
    public Vector2 motionRange;

    [HideInInspector]
    public MeshTrail[] meshTrails;
    [HideInInspector]
    public float delta;

    protected Vector3[] lastMotionPoints;

    protected float deltaVelocity;

    public void Awake()
    {
        meshTrails = GetComponentsInChildren<MeshTrail>();

        lastMotionPoints = new Vector3[motionPoints.Length];

        foreach (MeshTrail m in meshTrails)
        {
            m.manager = this;
        }
    }

    public void FixedUpdate()
    {
        float motion = 0;
        for (var i = 0; i < motionPoints.Length; i++)
        {
            Vector3 t = motionPoints[i].position;
            Vector3 l = lastMotionPoints[i];

            // Each point's movement is the sum of its axis distances, and the largest point wins.
            // The first step measures from the origin, because lastMotionPoints starts zeroed.
            float dist = Mathf.Abs(t.x - l.x) + Mathf.Abs(t.y - l.y) + Mathf.Abs(t.z - l.z);
            motion = Mathf.Max(dist, motion);

            lastMotionPoints[i] = t;
        }

        motion = Mathf.Sqrt(motion);
        // e.g. motion 0.3 with motionRange (0.1, 0.5) targets 0.5, approached with a 0.5 s smooth
        // time.
        delta = Mathf.SmoothDamp(delta, Mathf.Clamp01((motion - motionRange.x) / (motionRange.y - motionRange.x)), ref deltaVelocity, 0.5f);

        foreach (MeshTrail m in meshTrails)
        {
            m.frameMultiplier = delta;
        }
    }
}
