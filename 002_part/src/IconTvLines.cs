/// <summary>
/// Describes a white line icon for GUILine in the z = 0 plane: a rectangle with a V above it, drawn
/// by OnDrawLines. GetMinPoint and GetMaxPoint return corners spanning x ±0.6 and y -0.8 to 0.9.
/// </summary>
public class IconTvLines:GUILine{
    public IconTvLines(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.6f,-0.8f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.6f,0.9f,0);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(1f,1f,1f,1f));

        UnityEngine.GL.Vertex3(-0.6f,-0.8f,0);
        UnityEngine.GL.Vertex3(0.6f,-0.8f,0);

        UnityEngine.GL.Vertex3(0.6f,-0.8f,0);
        UnityEngine.GL.Vertex3(0.6f,0.1f,0);

        UnityEngine.GL.Vertex3(0.6f,0.1f,0);
        UnityEngine.GL.Vertex3(-0.6f,0.1f,0);

        UnityEngine.GL.Vertex3(-0.6f,0.1f,0);
        UnityEngine.GL.Vertex3(-0.6f,-0.8f,0);

        // The V's point touches the rectangle's top edge at (0,0.1); its arms set the top of the
        // extent at 0.9.
        UnityEngine.GL.Vertex3(-0.3f,0.9f,0);
        UnityEngine.GL.Vertex3(0,0.1f,0);

        UnityEngine.GL.Vertex3(0,0.1f,0);
        UnityEngine.GL.Vertex3(0.3f,0.9f,0);
        UnityEngine.GL.End();
    }
}
