/// <summary>
/// Describes a white line icon for GUILine. GetMinPoint and GetMaxPoint return two corners spanning
/// x -0.72 to 0.72 and y -0.9 to 0.9, the same extent as the vertices OnDrawLines emits.
/// OnDrawLines draws the figure in immediate-mode GL in the z = 0 plane. The figure is
/// mirror-symmetric about x = 0: a closed outer outline, two short vertical strokes near the
/// bottom, a closed triangle and two closed eight-segment loops. All are in opaque white, set once
/// before the first vertex.
/// </summary>
public class IconSkullLines:GUILine{
    public IconSkullLines(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.72f,-0.9f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.72f,0.9f,0);
    }
    public override void OnDrawLines(){
        // GL.LINES pairs every two Vertex3 calls into one separate segment, so each shared corner
        // below is emitted twice; adding or dropping one vertex would re-pair every later call.
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(1f,1f,1f,1f));

        // Closed outer outline of 16 segments: it steps down and inward to (0,-0.9), rises up the
        // right side to (0,0.9) and comes down the left back to this start point.
        UnityEngine.GL.Vertex3(-0.623538f,-0.3f,0);
        UnityEngine.GL.Vertex3(-0.623538f,-0.6f,0);

        UnityEngine.GL.Vertex3(-0.623538f,-0.6f,0);
        UnityEngine.GL.Vertex3(-0.311769f,-0.6f,0);

        UnityEngine.GL.Vertex3(-0.311769f,-0.6f,0);
        UnityEngine.GL.Vertex3(-0.311769f,-0.8f,0);

        UnityEngine.GL.Vertex3(-0.311769f,-0.8f,0);
        UnityEngine.GL.Vertex3(0,-0.9f,0);

        UnityEngine.GL.Vertex3(0,-0.9f,0);
        UnityEngine.GL.Vertex3(0.311769f,-0.8f,0);

        UnityEngine.GL.Vertex3(0.311769f,-0.8f,0);
        UnityEngine.GL.Vertex3(0.311769f,-0.6f,0);

        UnityEngine.GL.Vertex3(0.311769f,-0.6f,0);
        UnityEngine.GL.Vertex3(0.623538f,-0.6f,0);

        UnityEngine.GL.Vertex3(0.623538f,-0.6f,0);
        UnityEngine.GL.Vertex3(0.623538f,-0.3f,0);

        UnityEngine.GL.Vertex3(0.623538f,-0.3f,0);
        UnityEngine.GL.Vertex3(0.72f,0.1f,0);

        UnityEngine.GL.Vertex3(0.72f,0.1f,0);
        UnityEngine.GL.Vertex3(0.623538f,0.5f,0);

        UnityEngine.GL.Vertex3(0.623538f,0.5f,0);
        UnityEngine.GL.Vertex3(0.36f,0.79282f,0);

        UnityEngine.GL.Vertex3(0.36f,0.79282f,0);
        UnityEngine.GL.Vertex3(0,0.9f,0);

        UnityEngine.GL.Vertex3(0,0.9f,0);
        UnityEngine.GL.Vertex3(-0.36f,0.79282f,0);

        UnityEngine.GL.Vertex3(-0.36f,0.79282f,0);
        UnityEngine.GL.Vertex3(-0.623539f,0.5f,0);

        UnityEngine.GL.Vertex3(-0.623539f,0.5f,0);
        UnityEngine.GL.Vertex3(-0.72f,0.1f,0);

        UnityEngine.GL.Vertex3(-0.72f,0.1f,0);
        UnityEngine.GL.Vertex3(-0.623538f,-0.3f,0);

        // These strokes end on the slanted bottom edge, which falls from -0.8 at x = 0.311769 to
        // -0.9 at x = 0, so at x = 0.122532 the edge lies near -0.8607, close to the -0.861715 end
        // point.
        UnityEngine.GL.Vertex3(-0.122532f,-0.7f,0);
        UnityEngine.GL.Vertex3(-0.122532f,-0.861715f,0);

        UnityEngine.GL.Vertex3(0.122532f,-0.7f,0);
        UnityEngine.GL.Vertex3(0.122532f,-0.861715f,0);

        // Closed triangle with apex (0,-0.2) and base along y = -0.5.
        UnityEngine.GL.Vertex3(-0.1f,-0.5f,0);
        UnityEngine.GL.Vertex3(0,-0.2f,0);

        UnityEngine.GL.Vertex3(0,-0.2f,0);
        UnityEngine.GL.Vertex3(0.1f,-0.5f,0);

        UnityEngine.GL.Vertex3(0.1f,-0.5f,0);
        UnityEngine.GL.Vertex3(-0.1f,-0.5f,0);

        // Closed eight-segment loop left of centre; the loop after it repeats these points with x
        // negated.
        UnityEngine.GL.Vertex3(-0.45f,-0.15f,0);
        UnityEngine.GL.Vertex3(-0.46f,-0.02f,0);

        UnityEngine.GL.Vertex3(-0.46f,-0.02f,0);
        UnityEngine.GL.Vertex3(-0.35f,0.05f,0);

        UnityEngine.GL.Vertex3(-0.35f,0.05f,0);
        UnityEngine.GL.Vertex3(-0.22f,0.06f,0);

        UnityEngine.GL.Vertex3(-0.22f,0.06f,0);
        UnityEngine.GL.Vertex3(-0.15f,-0.05f,0);

        UnityEngine.GL.Vertex3(-0.15f,-0.05f,0);
        UnityEngine.GL.Vertex3(-0.14f,-0.18f,0);

        UnityEngine.GL.Vertex3(-0.14f,-0.18f,0);
        UnityEngine.GL.Vertex3(-0.25f,-0.25f,0);

        UnityEngine.GL.Vertex3(-0.25f,-0.25f,0);
        UnityEngine.GL.Vertex3(-0.38f,-0.26f,0);

        UnityEngine.GL.Vertex3(-0.38f,-0.26f,0);
        UnityEngine.GL.Vertex3(-0.45f,-0.15f,0);

        UnityEngine.GL.Vertex3(0.45f,-0.15f,0);
        UnityEngine.GL.Vertex3(0.46f,-0.02f,0);

        UnityEngine.GL.Vertex3(0.46f,-0.02f,0);
        UnityEngine.GL.Vertex3(0.35f,0.05f,0);

        UnityEngine.GL.Vertex3(0.35f,0.05f,0);
        UnityEngine.GL.Vertex3(0.22f,0.06f,0);

        UnityEngine.GL.Vertex3(0.22f,0.06f,0);
        UnityEngine.GL.Vertex3(0.15f,-0.05f,0);

        UnityEngine.GL.Vertex3(0.15f,-0.05f,0);
        UnityEngine.GL.Vertex3(0.14f,-0.18f,0);

        UnityEngine.GL.Vertex3(0.14f,-0.18f,0);
        UnityEngine.GL.Vertex3(0.25f,-0.25f,0);

        UnityEngine.GL.Vertex3(0.25f,-0.25f,0);
        UnityEngine.GL.Vertex3(0.38f,-0.26f,0);

        UnityEngine.GL.Vertex3(0.38f,-0.26f,0);
        UnityEngine.GL.Vertex3(0.45f,-0.15f,0);
        UnityEngine.GL.End();
    }
}
