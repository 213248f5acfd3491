/// <summary>
/// Describes a white line icon for GUILine in the z = 0 plane: a V-shaped head at (-0.8,0.6) with a
/// path running right from it, around a half-octagon and back left along y = -0.8. GetMinPoint and
/// GetMaxPoint return corners spanning x ±0.8 and y -0.8 to 1.
/// </summary>
public class IconUturnLeftLines:GUILine{
    public IconUturnLeftLines(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.8f,-0.8f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.8f,1f,0);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(1f,1f,1f,1f));

        UnityEngine.GL.Vertex3(-0.4f,1f,0);
        UnityEngine.GL.Vertex3(-0.8f,0.6f,0);

        UnityEngine.GL.Vertex3(-0.8f,0.6f,0);
        UnityEngine.GL.Vertex3(0.1f,0.6f,0);

        // Half-octagon around (0.1,-0.1) with radius 0.7: 0.494975² + 0.494975² ≈ 0.49 = 0.7².
        UnityEngine.GL.Vertex3(0.1f,0.6f,0);
        UnityEngine.GL.Vertex3(0.594975f,0.394975f,0);

        UnityEngine.GL.Vertex3(0.594975f,0.394975f,0);
        UnityEngine.GL.Vertex3(0.8f,-0.1f,0);

        UnityEngine.GL.Vertex3(0.8f,-0.1f,0);
        UnityEngine.GL.Vertex3(0.594975f,-0.594975f,0);

        UnityEngine.GL.Vertex3(0.594975f,-0.594975f,0);
        UnityEngine.GL.Vertex3(0.1f,-0.8f,0);

        UnityEngine.GL.Vertex3(0.1f,-0.8f,0);
        UnityEngine.GL.Vertex3(-0.6f,-0.8f,0);

        UnityEngine.GL.Vertex3(-0.8f,0.6f,0);
        UnityEngine.GL.Vertex3(-0.4f,0.2f,0);
        UnityEngine.GL.End();
    }
}
