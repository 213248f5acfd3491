using UnityEngine;

public class VisibilityProxy : MonoBehaviour
{
  // The game object to alert of visibility status changes.
  public GameObject parent;
  // Suffix to attach to messages - used to distinguish between specific cameras.
  public string messageSuffix = string.Empty;

  public void OnBecameVisible()
  {
    if (parent != null)
    {
      // The message name is the base name plus the suffix, so a suffix of "Main" calls
      // OnBecameVisibleMain. If no receiver exists, nothing happens.
      parent.SendMessage("OnBecameVisible" + messageSuffix,
                         SendMessageOptions.DontRequireReceiver);
    }
  }

  public void OnBecameInvisible()
  {
    if (parent != null)
    {
      parent.SendMessage("OnBecameInvisible" + messageSuffix,
                         SendMessageOptions.DontRequireReceiver);
    }
  }
}
