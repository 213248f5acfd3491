/*
 * One frame after Start, loads the assigned dialog asset and starts its conversation through
 * DialogManager.
 */
using UnityEngine;

public class DisplayTestDialog : MonoBehaviour
{
    public TextAsset dialogFile;

    void Start ()
    {
        StartCoroutine(TimeUtils.DelayOneFrame(() => {
            DialogManager.LoadAndStartConversation(dialogFile, new Vector3(0.5f, 0.6f, 0), 0, true, false);
        }));
    }
}
