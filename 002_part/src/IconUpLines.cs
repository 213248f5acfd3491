/// <summary>
/// Describes a white line icon for GUILine: a vertical stroke with a V at its top end, drawn by
/// OnDrawLines. GetMinPoint and GetMaxPoint return corners spanning x ±0.5 and y ±0.7.
/// </summary>
public class IconUpLines:GUILine{
    public IconUpLines(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.5f,-0.7f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.5f,0.7f,0);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(1f,1f,1f,1f));

        UnityEngine.GL.Vertex3(0.5f,0.2f,0);
        UnityEngine.GL.Vertex3(0,0.7f,0);

        UnityEngine.GL.Vertex3(0,0.7f,0);
        UnityEngine.GL.Vertex3(-0.5f,0.2f,0);

        // The shaft ends at the V's apex (0,0.7).
        UnityEngine.GL.Vertex3(0,-0.7f,0);
        UnityEngine.GL.Vertex3(0,0.7f,0);
        UnityEngine.GL.End();
    }
}
