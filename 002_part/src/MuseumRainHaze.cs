/*
 * Scrolls this object's material texture vertically, at a rate set by speed.
 */
using UnityEngine;

public class MuseumRainHaze : MonoBehaviour {
public float speed = 1.0f;
public void Update () {
Vector2 np = this.renderer.material.mainTextureOffset;
// With speed 2, the y offset is 6 after 3 seconds.
np.y = Time.time * speed;
this.renderer.material.mainTextureOffset = np;
}
}
