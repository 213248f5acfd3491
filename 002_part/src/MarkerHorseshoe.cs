/// <summary>
/// Describes a line shape for Line, drawn by OnDrawLines with the same RGBA values as MarkerArrow.
/// It is an open eight-segment arch in the z = 0 plane, mirror-symmetric about x = -0.09, with its
/// top at (-0.09,0.058552) and both ends on y = -0.239707. GetMinPoint and GetMaxPoint return
/// extent corners with x from 0.089985 to -0.269985.
/// </summary>
public class MarkerHorseshoe:Line{
    public MarkerHorseshoe(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.089985f,-0.239707f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.269985f,0.058552f,0);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(0.7568628f,0.6901961f,0.5960785f,1f));

        // Each point has a mirror partner across x = -0.09; for example, 0.06 and -0.24 average to
        // -0.09.
        UnityEngine.GL.Vertex3(0.089985f,-0.239707f,0);
        UnityEngine.GL.Vertex3(0.037279f,-0.239707f,0);

        UnityEngine.GL.Vertex3(0.037279f,-0.239707f,0);
        UnityEngine.GL.Vertex3(0.06f,-0.091448f,0);

        UnityEngine.GL.Vertex3(0.06f,-0.091448f,0);
        UnityEngine.GL.Vertex3(0.016066f,0.014618f,0);

        UnityEngine.GL.Vertex3(0.016066f,0.014618f,0);
        UnityEngine.GL.Vertex3(-0.09f,0.058552f,0);

        UnityEngine.GL.Vertex3(-0.09f,0.058552f,0);
        UnityEngine.GL.Vertex3(-0.196066f,0.014618f,0);

        UnityEngine.GL.Vertex3(-0.196066f,0.014618f,0);
        UnityEngine.GL.Vertex3(-0.24f,-0.091448f,0);

        UnityEngine.GL.Vertex3(-0.24f,-0.091448f,0);
        UnityEngine.GL.Vertex3(-0.217279f,-0.239707f,0);

        UnityEngine.GL.Vertex3(-0.217279f,-0.239707f,0);
        UnityEngine.GL.Vertex3(-0.269985f,-0.239707f,0);
        UnityEngine.GL.End();
    }
}
