/*
 * Cursor down and cursor drag both retarget the cart at the cursor's current position.
 */
using UnityEngine;

public class DriveTestTrigger : MonoBehaviour
{

public void OnCursorDrag ()
{
     DriveTestCart.main.SetTarget(Cursor.main.position);
}

public void OnCursorDown ()
{
     DriveTestCart.main.SetTarget(Cursor.main.position);
}
}
