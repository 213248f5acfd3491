/// <summary>
/// Describes a white line icon for GUILine in the z = 0 plane: two concentric rings joined by three
/// spokes, drawn by OnDrawLines. GetMinPoint and GetMaxPoint return corners spanning x ±0.7 and y
/// -0.694546 to 0.705455, the extent of the outer ring.
/// </summary>
public class IconTravelLines:GUILine{
    public IconTravelLines(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.7f,-0.694546f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.7f,0.705455f,0);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(1f,1f,1f,1f));

        // Outer ring of twelve segments with radius 0.7 about (0,0.005455): (0.606218,0.355455)
        // lies 0.606218 across and 0.35 up from that centre, and 0.606218² + 0.35² ≈ 0.49 = 0.7².
        // That centre offset is why the extent reaches 0.705455 up but only 0.694546 down.
        UnityEngine.GL.Vertex3(0,0.705455f,0);
        UnityEngine.GL.Vertex3(-0.35f,0.611672f,0);

        UnityEngine.GL.Vertex3(-0.35f,0.611672f,0);
        UnityEngine.GL.Vertex3(-0.606218f,0.355454f,0);

        UnityEngine.GL.Vertex3(-0.606218f,0.355454f,0);
        UnityEngine.GL.Vertex3(-0.7f,0.005454f,0);

        UnityEngine.GL.Vertex3(-0.7f,0.005454f,0);
        UnityEngine.GL.Vertex3(-0.606218f,-0.344546f,0);

        UnityEngine.GL.Vertex3(-0.606218f,-0.344546f,0);
        UnityEngine.GL.Vertex3(-0.35f,-0.600763f,0);

        UnityEngine.GL.Vertex3(-0.35f,-0.600763f,0);
        UnityEngine.GL.Vertex3(0,-0.694546f,0);

        UnityEngine.GL.Vertex3(0,-0.694546f,0);
        UnityEngine.GL.Vertex3(0.35f,-0.600763f,0);

        UnityEngine.GL.Vertex3(0.35f,-0.600763f,0);
        UnityEngine.GL.Vertex3(0.606218f,-0.344546f,0);

        UnityEngine.GL.Vertex3(0.606218f,-0.344546f,0);
        UnityEngine.GL.Vertex3(0.7f,0.005454f,0);

        UnityEngine.GL.Vertex3(0.7f,0.005454f,0);
        UnityEngine.GL.Vertex3(0.606218f,0.355455f,0);

        UnityEngine.GL.Vertex3(0.606218f,0.355455f,0);
        UnityEngine.GL.Vertex3(0.35f,0.611672f,0);

        UnityEngine.GL.Vertex3(0.35f,0.611672f,0);
        UnityEngine.GL.Vertex3(0,0.705455f,0);

        // Inner ring of eight segments with radius 0.2352 about the same centre, so its top is
        // 0.005455 + 0.2352 = 0.240655.
        UnityEngine.GL.Vertex3(0,0.240655f,0);
        UnityEngine.GL.Vertex3(-0.166312f,0.171766f,0);

        UnityEngine.GL.Vertex3(-0.166312f,0.171766f,0);
        UnityEngine.GL.Vertex3(-0.2352f,0.005455f,0);

        UnityEngine.GL.Vertex3(-0.2352f,0.005455f,0);
        UnityEngine.GL.Vertex3(-0.166312f,-0.160857f,0);

        UnityEngine.GL.Vertex3(-0.166312f,-0.160857f,0);
        UnityEngine.GL.Vertex3(0,-0.229745f,0);

        UnityEngine.GL.Vertex3(0,-0.229745f,0);
        UnityEngine.GL.Vertex3(0.166312f,-0.160857f,0);

        UnityEngine.GL.Vertex3(0.166312f,-0.160857f,0);
        UnityEngine.GL.Vertex3(0.2352f,0.005455f,0);

        UnityEngine.GL.Vertex3(0.2352f,0.005455f,0);
        UnityEngine.GL.Vertex3(0.166312f,0.171766f,0);

        UnityEngine.GL.Vertex3(0.166312f,0.171766f,0);
        UnityEngine.GL.Vertex3(0,0.240655f,0);

        // The side spokes end at (±0.658,0.145455), about 0.673 from the centre, short of the
        // outer ring.
        UnityEngine.GL.Vertex3(-0.2352f,0.005455f,0);
        UnityEngine.GL.Vertex3(-0.658f,0.145455f,0);

        UnityEngine.GL.Vertex3(0.2352f,0.005455f,0);
        UnityEngine.GL.Vertex3(0.658f,0.145455f,0);

        // Bottom spoke joining the lowest points of the two rings.
        UnityEngine.GL.Vertex3(0,-0.694546f,0);
        UnityEngine.GL.Vertex3(0,-0.229745f,0);
        UnityEngine.GL.End();
    }
}
