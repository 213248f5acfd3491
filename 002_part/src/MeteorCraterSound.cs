/*
 * Fades in the ambience audio tag over five seconds, one frame after Start.
 */
using UnityEngine;

public class MeteorCraterSound : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(TimeUtils.DelayOneFrame(delegate
        {
            AudioManager.FadeInTag("ambience", 5f, false);
        }));
    }

    private void Update()
    {
    }
}
