/// <summary>
/// Describes a line shape for Line in the x = 0 plane, drawn by OnDrawLines in one opaque colour
/// (RGB about 0.757, 0.690, 0.596). It has a shaft with a V-shaped head at its top end and two
/// smaller nested V strokes near the bottom. GetMinPoint and GetMaxPoint return the corners
/// (0,-0.5,0.45) and (0,0.5,0.75).
/// </summary>
public class MarkerArrow:Line{
    public MarkerArrow(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0,-0.5f,0.45f);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(0,0.5f,0.75f);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(0.7568628f,0.6901961f,0.5960785f,1f));

        UnityEngine.GL.Vertex3(0,0.35f,0.6f);
        UnityEngine.GL.Vertex3(0,-0.2f,0.6f);

        UnityEngine.GL.Vertex3(0,0.35f,0.75f);
        UnityEngine.GL.Vertex3(0,0.5f,0.6f);

        UnityEngine.GL.Vertex3(0,0.5f,0.6f);
        UnityEngine.GL.Vertex3(0,0.35f,0.45f);

        // Both lower Vs point toward +y, like the head.
        UnityEngine.GL.Vertex3(0,-0.45f,0.75f);
        UnityEngine.GL.Vertex3(0,-0.3f,0.6f);

        UnityEngine.GL.Vertex3(0,-0.3f,0.6f);
        UnityEngine.GL.Vertex3(0,-0.45f,0.45f);

        UnityEngine.GL.Vertex3(0,-0.5f,0.7f);
        UnityEngine.GL.Vertex3(0,-0.4f,0.6f);

        UnityEngine.GL.Vertex3(0,-0.4f,0.6f);
        UnityEngine.GL.Vertex3(0,-0.5f,0.5f);
        UnityEngine.GL.End();
    }
}
