/*
 * Spawns layers×3 copies of a rain sheet and scrolls them downward in a seamless loop. Each layer
 * has three vertical slots spaced by one sheet height, and layers step back by layerDepth.
 */
using UnityEngine;

public class RainEmitter : MonoBehaviour {
  public GameObject rainSheet;
  public int layers = 1;
  public float layerDepth = 1;
  public float speed = 1;
  
  [HideInInspector]
  public RainSheet[] sheets;
  
  protected Vector3 particleExtents;
  
  public void Start () {
    RainSheet template = rainSheet.GetComponent<RainSheet>();
    particleExtents = template.particleExtents;
    
		Vector3 pos;
		GameObject sheet;
    // One sheet's full height, since particles span ±particleExtents.y.
    float spacing = particleExtents.y * 2;
    
    sheets = new RainSheet[layers * 3];
    for (int i = 0; i < sheets.Length; i++) {
      // i % 3 picks a vertical slot (+spacing, 0, -spacing) and i / 3 picks the depth layer.
      // Update replaces y every frame.
      pos = new Vector3(0, ((i % 3) * -spacing) + spacing, (i / 3) * layerDepth);
			sheet = (GameObject)Instantiate(rainSheet);
			sheet.transform.parent = transform;
			sheet.transform.localPosition = pos;
			sheet.transform.localRotation = Quaternion.identity;
			sheet.name = "RainSheet" + (i + 1);
			sheet.layer = gameObject.layer;
			
			sheets[i] = sheet.GetComponent<RainSheet>();
    }
  }
  
  public void Update () {
    int index = 0;
    Vector3 pos;
    float spacing = particleExtents.y * 2;
    
    foreach (RainSheet sheet in sheets) {
      pos = sheet.transform.localPosition;
      // Wraps y into [-spacing, 2·spacing). Example: spacing 2 at time 0 gives indices 0, 1, 2 at
      // -2, 0 and 2, tiling with no gap. The index keeps counting across layers, so each layer
      // repeats this pattern.
      pos.y = Mathf.Repeat(-(Time.time * speed + (spacing * 2) * index), spacing * 3) - spacing;
      sheet.transform.localPosition = pos;
      index++;
    }
  }

}
