/// <summary>
/// Describes a white line icon for GUILine in the z = 0 plane: two arcs, each ending in a V-shaped
/// head, drawn by OnDrawLines with GL.LINES pairing vertices into segments. GetMinPoint and
/// GetMaxPoint return corners spanning x ±0.910919 and y ±0.72, the extent of the drawn vertices. A
/// half-turn about the origin maps the figure onto itself, since each point has a negated partner.
/// </summary>
public class IconSpinLines:GUILine{
    public IconSpinLines(){}
    public override UnityEngine.Vector3 GetMinPoint(){
        return new UnityEngine.Vector3(0.910919f,-0.72f,0);
    }
    public override UnityEngine.Vector3 GetMaxPoint(){
        return new UnityEngine.Vector3(-0.910919f,0.72f,0);
    }
    public override void OnDrawLines(){
        UnityEngine.GL.Begin( UnityEngine.GL.LINES);
        UnityEngine.GL.Color(new UnityEngine.Color(1f,1f,1f,1f));

        // Upper arc of seven segments on a circle of radius 0.72 about the origin (0.665193² +
        // 0.275532² ≈ 0.5184 = 0.72²), running counterclockwise to (-0.72,0).
        UnityEngine.GL.Vertex3(0.665193f,0.275532f,0);
        UnityEngine.GL.Vertex3(0.509117f,0.509117f,0);

        UnityEngine.GL.Vertex3(0.509117f,0.509117f,0);
        UnityEngine.GL.Vertex3(0.275532f,0.665193f,0);

        UnityEngine.GL.Vertex3(0.275532f,0.665193f,0);
        UnityEngine.GL.Vertex3(0,0.72f,0);

        UnityEngine.GL.Vertex3(0,0.72f,0);
        UnityEngine.GL.Vertex3(-0.275532f,0.665193f,0);

        UnityEngine.GL.Vertex3(-0.275532f,0.665193f,0);
        UnityEngine.GL.Vertex3(-0.509117f,0.509117f,0);

        UnityEngine.GL.Vertex3(-0.509117f,0.509117f,0);
        UnityEngine.GL.Vertex3(-0.665193f,0.275532f,0);

        UnityEngine.GL.Vertex3(-0.665193f,0.275532f,0);
        UnityEngine.GL.Vertex3(-0.72f,0,0);

        // One stroke of the head at (-0.72,0); its second stroke comes after the lower arc, not
        // next to this one.
        UnityEngine.GL.Vertex3(-0.72f,0,0);
        UnityEngine.GL.Vertex3(-0.910919f,0.330681f,0);

        UnityEngine.GL.Vertex3(-0.665193f,-0.275532f,0);
        UnityEngine.GL.Vertex3(-0.509117f,-0.509117f,0);

        UnityEngine.GL.Vertex3(-0.509117f,-0.509117f,0);
        UnityEngine.GL.Vertex3(-0.275532f,-0.665193f,0);

        UnityEngine.GL.Vertex3(-0.275532f,-0.665193f,0);
        UnityEngine.GL.Vertex3(0,-0.72f,0);

        UnityEngine.GL.Vertex3(0,-0.72f,0);
        UnityEngine.GL.Vertex3(0.275532f,-0.665193f,0);

        UnityEngine.GL.Vertex3(0.275532f,-0.665193f,0);
        UnityEngine.GL.Vertex3(0.509117f,-0.509117f,0);

        UnityEngine.GL.Vertex3(0.509117f,-0.509117f,0);
        UnityEngine.GL.Vertex3(0.665193f,-0.275532f,0);

        UnityEngine.GL.Vertex3(0.665193f,-0.275532f,0);
        UnityEngine.GL.Vertex3(0.72f,0,0);

        UnityEngine.GL.Vertex3(0.72f,0,0);
        UnityEngine.GL.Vertex3(0.389319f,-0.190919f,0);

        UnityEngine.GL.Vertex3(-0.72f,0,0);
        UnityEngine.GL.Vertex3(-0.389319f,0.190919f,0);

        UnityEngine.GL.Vertex3(0.72f,0,0);
        UnityEngine.GL.Vertex3(0.910919f,-0.330681f,0);
        UnityEngine.GL.End();
    }
}
