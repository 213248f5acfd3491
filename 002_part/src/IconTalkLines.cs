/// <summary>
/// Describes a white line icon for GUILine in the z = 0 plane: a closed outline with five interior
/// strokes, drawn by OnDrawLines. GetMinPoint and GetMaxPoint return corners spanning x ±0.77 and y
/// -0.898588 to 0.641412.
/// </summary>
public class IconTalkLines:GUILine{
    public IconTalkLines(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.77f,-0.898588f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.77f,0.641412f,0);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(1f,1f,1f,1f));

        UnityEngine.GL.Vertex3(0.77f,0.641412f,0);
        UnityEngine.GL.Vertex3(0.77f,-0.436588f,0);

        UnityEngine.GL.Vertex3(0.77f,-0.436588f,0);
        UnityEngine.GL.Vertex3(0.462f,-0.436588f,0);

        // The tail replaces the bottom edge between x = 0.462 and 0: it drops 0.462 in both x and
        // y to (0,-0.898588), then rises straight back to the bottom edge, closing the outline.
        UnityEngine.GL.Vertex3(0.462f,-0.436588f,0);
        UnityEngine.GL.Vertex3(0,-0.898588f,0);

        UnityEngine.GL.Vertex3(0,-0.898588f,0);
        UnityEngine.GL.Vertex3(0,-0.436588f,0);

        UnityEngine.GL.Vertex3(0,-0.436588f,0);
        UnityEngine.GL.Vertex3(-0.77f,-0.436588f,0);

        UnityEngine.GL.Vertex3(-0.77f,-0.436588f,0);
        UnityEngine.GL.Vertex3(-0.77f,0.641412f,0);

        UnityEngine.GL.Vertex3(-0.77f,0.641412f,0);
        UnityEngine.GL.Vertex3(0.77f,0.641412f,0);

        // Interior strokes on three rows; the lower two rows each have a 0.154 gap.
        UnityEngine.GL.Vertex3(-0.462f,0.333412f,0);
        UnityEngine.GL.Vertex3(0.308f,0.333412f,0);

        UnityEngine.GL.Vertex3(-0.462f,-0.128588f,0);
        UnityEngine.GL.Vertex3(-0.308f,-0.128588f,0);

        UnityEngine.GL.Vertex3(-0.154f,-0.128588f,0);
        UnityEngine.GL.Vertex3(0.462f,-0.128588f,0);

        UnityEngine.GL.Vertex3(-0.462f,0.102412f,0);
        UnityEngine.GL.Vertex3(0,0.102412f,0);

        UnityEngine.GL.Vertex3(0.154f,0.102412f,0);
        UnityEngine.GL.Vertex3(0.462f,0.102412f,0);
        UnityEngine.GL.End();
    }
}
