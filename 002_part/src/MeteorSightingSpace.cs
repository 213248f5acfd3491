/*
 * Slowly turns the object about its local x axis; the offset from its starting angles is 0.1
 * degrees per second of Time.time.
 */
using UnityEngine;

public class MeteorSightingSpace : MonoBehaviour
{
    protected Vector3 initialEulers;

    public void Start()
    {
        initialEulers = base.transform.localEulerAngles;
    }

    public void Update()
    {
        base.transform.localEulerAngles = initialEulers + new Vector3(Time.time * 0.1f, 0f, 0f);
    }
}
