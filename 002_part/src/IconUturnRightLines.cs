/// <summary>
/// Draws for GUILine the mirror image of IconUturnLeftLines: the same segments in the same order
/// with every x negated, so the head sits at (0.8,0.6). GetMinPoint and GetMaxPoint return the same
/// corners as that class, spanning x ±0.8 and y -0.8 to 1.
/// </summary>
public class IconUturnRightLines:GUILine{
    public IconUturnRightLines(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.8f,-0.8f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.8f,1f,0);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(1f,1f,1f,1f));

        UnityEngine.GL.Vertex3(0.4f,1f,0);
        UnityEngine.GL.Vertex3(0.8f,0.6f,0);

        UnityEngine.GL.Vertex3(0.8f,0.6f,0);
        UnityEngine.GL.Vertex3(-0.1f,0.6f,0);

        // Half-octagon around (-0.1,-0.1) with radius 0.7; the path then ends at x = 0.6, 0.2
        // short of the head's x.
        UnityEngine.GL.Vertex3(-0.1f,0.6f,0);
        UnityEngine.GL.Vertex3(-0.594975f,0.394975f,0);

        UnityEngine.GL.Vertex3(-0.594975f,0.394975f,0);
        UnityEngine.GL.Vertex3(-0.8f,-0.1f,0);

        UnityEngine.GL.Vertex3(-0.8f,-0.1f,0);
        UnityEngine.GL.Vertex3(-0.594975f,-0.594975f,0);

        UnityEngine.GL.Vertex3(-0.594975f,-0.594975f,0);
        UnityEngine.GL.Vertex3(-0.1f,-0.8f,0);

        UnityEngine.GL.Vertex3(-0.1f,-0.8f,0);
        UnityEngine.GL.Vertex3(0.6f,-0.8f,0);

        UnityEngine.GL.Vertex3(0.8f,0.6f,0);
        UnityEngine.GL.Vertex3(0.4f,0.2f,0);
        UnityEngine.GL.End();
    }
}
