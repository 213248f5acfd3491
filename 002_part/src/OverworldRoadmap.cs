using UnityEngine;

/*
 * For interactions in the roadmap puzzle
 */
public class OverworldRoadmap : MonoBehaviour {

  //disable walk cursor, enable game cursor so interactables show
  public void Start() {
   
    // The default cursor is also changed, so that leaving the pause menu keeps the game cursor.
    InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
    PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;

    //automagically add mesh colliders from the geom layer
    foreach(Transform objTransform in GetComponentsInChildren<Transform>()) {
      // Each "Collider" mesh becomes an invisible trigger with the same shape, for the road title
      // areas.
      if(objTransform.gameObject.name.StartsWith("Collider")) {
        MeshCollider mc = objTransform.gameObject.AddComponent<MeshCollider>();
        mc.sharedMesh = objTransform.gameObject.GetComponent<MeshFilter>().sharedMesh;
        mc.isTrigger = true;
        objTransform.renderer.enabled = false;
      }
    }
  }


}
