/*
 * Debug driver that loops the MarquezFarm animation on its own object: M toggles pause, R jumps to
 * the start, H jumps to 0.75 normalized time. While unpaused, the speed falls from 0.2 toward 0.02
 * as the clip advances, for example 0.11 at time 0.5, and is then multiplied by Lerp.Linear of the
 * normalized time.
 */
using UnityEngine;

public class MarquezFarmTest : MonoBehaviour
{
    protected bool paused;

    public void Start()
    {
        base.animation["MarquezFarm"].speed = 0.2f;
        base.animation.Play("MarquezFarm");
        base.animation.wrapMode = WrapMode.Loop;
    }

    public void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.M))
        {
            paused = !paused;
        }
        if (Input.GetKeyUp(KeyCode.R))
        {
            base.animation["MarquezFarm"].normalizedTime = 0f;
        }
        if (Input.GetKeyUp(KeyCode.H))
        {
            base.animation["MarquezFarm"].normalizedTime = 0.75f;
        }
        if (paused)
        {
            base.animation["MarquezFarm"].speed = 0f;
        }
        else
        {
            base.animation["MarquezFarm"].speed = Mathf.Lerp(0.2f, 0.02f, base.animation["MarquezFarm"].normalizedTime);
            base.animation["MarquezFarm"].speed *= Lerp.Linear(0.2f, 1f, base.animation["MarquezFarm"].normalizedTime, 0f, 0.2f);
        }
        // At the end of the clip, time and speed are reset by hand.
        if (base.animation["MarquezFarm"].normalizedTime >= 1f)
        {
            base.animation["MarquezFarm"].speed = 0.2f;
            base.animation["MarquezFarm"].normalizedTime = 0f;
        }
    }
}
