/*
 * Draws a fixed black wireframe with immediate-mode GL. It overrides Line's minimum and maximum
 * points with constant corners and emits the wireframe's vertices in OnDrawLines.
 */
using UnityEngine;

public class CutoffTestLines : Line
{

public override Vector3 GetMinPoint()
{
  // Its y and z are the lowest y and z among the vertices drawn below.
  return new Vector3(0.2325167f, 0.001547002f, -1.575496f);
}

public override Vector3 GetMaxPoint()
{
  // Its y and z are the highest y and z among the vertices drawn below.
  return new Vector3(-0.273589f, 0.6864191f, 0.6349093f);
}

public override void OnDrawLines()
{
  // GL.LINES takes vertices in pairs, one pair per segment, so each shared endpoint is repeated to
  // chain segments into a path.
  GL.Begin(GL.LINES);
  // Opaque black applies to every vertex that follows until the colour changes.
  GL.Color(new Color(0, 0, 0, 1f));
  // These ten vertices form five segments lying flat at y = 0.001547.
  GL.Vertex3(-0.03771019f, 0.001547002f, 0.6097388f);
  GL.Vertex3(8.392334E-05f, 0.001547002f, 0.2872326f);
  GL.Vertex3(8.392334E-05f, 0.001547002f, 0.2872326f);
  GL.Vertex3(0, 0.001547002f, 0);
  GL.Vertex3(0, 0.001547002f, 0);
  GL.Vertex3(0.2090416f, 0.001547002f, 0.627376f);
  GL.Vertex3(-0.01292324f, 0.001547002f, 0.5922432f);
  GL.Vertex3(-0.05958176f, 0.001547002f, 0.5820355f);
  GL.Vertex3(0.2325167f, 0.001547002f, 0.6181059f);
  GL.Vertex3(0.1878085f, 0.001547002f, 0.6349093f);
  // One vertical segment rises from y 0.18 to 0.686 at a fixed x and z. After it come eleven
  // chained segments at that height, fourteen vertices after the first pair in all.
  GL.Vertex3(-0.1667519f, 0.1802089f, -0.4347453f);
  GL.Vertex3(-0.1667519f, 0.6864191f, -0.4347453f);
  GL.Vertex3(-0.1667519f, 0.6864191f, -0.4347453f);
  GL.Vertex3(-0.2218942f, 0.6864191f, -0.5760469f);
  GL.Vertex3(-0.2218942f, 0.6864191f, -0.5760469f);
  GL.Vertex3(-0.2494647f, 0.6864191f, -0.6828842f);
  GL.Vertex3(-0.2494647f, 0.6864191f, -0.6828842f);
  GL.Vertex3(-0.273589f, 0.6864191f, -0.8724349f);
  GL.Vertex3(-0.273589f, 0.6864191f, -0.8724349f);
  GL.Vertex3(-0.2633504f, 0.6864191f, -1.086111f);
  GL.Vertex3(-0.2633504f, 0.6864191f, -1.086111f);
  GL.Vertex3(-0.2150009f, 0.6864191f, -1.313572f);
  GL.Vertex3(-0.2150009f, 0.6864191f, -1.313572f);
  GL.Vertex3(-0.1874303f, 0.6864191f, -1.441088f);
  GL.Vertex3(-0.1874303f, 0.6864191f, -1.441088f);
  GL.Vertex3(-0.1391808f, 0.6864191f, -1.499676f);
  GL.Vertex3(-0.1391808f, 0.6864191f, -1.499676f);
  GL.Vertex3(-0.05646687f, 0.6864191f, -1.523801f);
  GL.Vertex3(-0.05646687f, 0.6864191f, -1.523801f);
  GL.Vertex3(-0.01511167f, 0.6864191f, -1.537586f);
  GL.Vertex3(-0.01511167f, 0.6864191f, -1.537586f);
  GL.Vertex3(-0.0633602f, 0.6864191f, -1.547925f);
  GL.Vertex3(-0.0633602f, 0.6864191f, -1.547925f);
  GL.Vertex3(-0.1667519f, 0.6864191f, -1.575496f);
  // Closes the batch opened by GL.Begin.
  GL.End();
}
}
