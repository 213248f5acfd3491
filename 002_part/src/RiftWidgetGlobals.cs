/*
 * Scene-wide scale settings for RiftWidget, reached through the static main, which the first
 * instance to wake claims.
 */
using UnityEngine;

public class RiftWidgetGlobals : MonoBehaviour
{
    public static RiftWidgetGlobals main;

    public float uniformScaleMultiplier = 1;
    public float minUniformScale;
    public float uniformScaleDepthCorrection;

    public void Awake()
    {
        if (main == null)
            main = this;
    }
}
