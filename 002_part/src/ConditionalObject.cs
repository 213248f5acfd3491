/*
 * Deactivates its GameObject at Start when GameStateManager rejects the named condition, unless
 * the debug flag skips the check.
 */
using UnityEngine;

public class ConditionalObject : MonoBehaviour
{
    public string condition;
    public bool debugIgnoreConditions = false;

    private void Start()
    {
		if(debugIgnoreConditions == false &&
			GameStateManager.main.CheckCondition(condition) == false)
        {
            gameObject.SetActive(false);
        }
    }
}
