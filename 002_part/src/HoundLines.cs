/*
 * Draws a skeleton as grey line segments that follow the bones of a sibling armature. Start looks
 * up 28 bone transforms under the parent's HoundArmature/Root and builds a line mesh with 28
 * vertex slots. LateUpdate copies each bone's current position into its slot every frame. The slot
 * order in LateUpdate must match the index list in Start, because the indices join consecutive
 * slots into chains.
 */
using UnityEngine;

public class HoundLines : MonoBehaviour {
	/// <summary>
	/// Each bone is resolved once in Start and owns a fixed vertex slot: tail 0–3, front legs 4–13,
	/// back legs 14–23, ears 24–27.
	/// </summary>
	protected Transform tail1;
	protected Transform tail2;
	protected Transform tail3;
	protected Transform tail4;

	protected Transform frontLegL1;
	protected Transform frontLegL2;
	protected Transform frontLegL3;
	protected Transform frontLegL4;
	protected Transform frontLegL5;

	protected Transform frontLegR1;
	protected Transform frontLegR2;
	protected Transform frontLegR3;
	protected Transform frontLegR4;
	protected Transform frontLegR5;

	protected Transform backLegL1;
	protected Transform backLegL2;
	protected Transform backLegL3;
	protected Transform backLegL4;
	protected Transform backLegL5;

	protected Transform backLegR1;
	protected Transform backLegR2;
	protected Transform backLegR3;
	protected Transform backLegR4;
	protected Transform backLegR5;

	protected Transform earL;
	protected Transform earR;
	protected Transform earTipL;
	protected Transform earTipR;

	protected MeshFilter meshFilter;

	public void Start() {
		// These paths are relative to the armature root, which is found beside this object under
		// the same parent. Transform.Find returns null for a missing path, so a renamed bone makes
		// its line in LateUpdate throw. A missing parent or root makes Start itself throw.
		Transform root = transform.parent.Find("HoundArmature/Root");
		tail1 = root.Find("Hip/Tail1");
		tail2 = root.Find("Hip/Tail1/Tail2");
		tail3 = root.Find("Hip/Tail1/Tail2/Tail3");
		tail4 = root.Find("Hip/Tail1/Tail2/Tail3/Tail4");

		frontLegL1 = root.Find("Torso/FrontLeg1_L");
		frontLegL2 = root.Find("Torso/FrontLeg1_L/FrontLeg2_L");
		frontLegL3 = root.Find("Torso/FrontLeg1_L/FrontLeg2_L/FrontLeg3_L");
		frontLegL4 = root.Find("Torso/FrontLeg1_L/FrontLeg2_L/FrontLeg3_L/FrontLeg4_L");
		frontLegL5 = root.Find("Torso/FrontLeg1_L/FrontLeg2_L/FrontLeg3_L/FrontLeg4_L/FrontLeg5_L");

		frontLegR1 = root.Find("Torso/FrontLeg1_R");
		frontLegR2 = root.Find("Torso/FrontLeg1_R/FrontLeg2_R");
		frontLegR3 = root.Find("Torso/FrontLeg1_R/FrontLeg2_R/FrontLeg3_R");
		frontLegR4 = root.Find("Torso/FrontLeg1_R/FrontLeg2_R/FrontLeg3_R/FrontLeg4_R");
		frontLegR5 = root.Find("Torso/FrontLeg1_R/FrontLeg2_R/FrontLeg3_R/FrontLeg4_R/FrontLeg5_R");

		backLegL1 = root.Find("Hip/BackLeg1_L");
		backLegL2 = root.Find("Hip/BackLeg1_L/BackLeg2_L");
		backLegL3 = root.Find("Hip/BackLeg1_L/BackLeg2_L/BackLeg3_L");
		backLegL4 = root.Find("Hip/BackLeg1_L/BackLeg2_L/BackLeg3_L/BackLeg4_L");
		backLegL5 = root.Find("Hip/BackLeg1_L/BackLeg2_L/BackLeg3_L/BackLeg4_L/BackLeg5_L");

		backLegR1 = root.Find("Hip/BackLeg1_R");
		backLegR2 = root.Find("Hip/BackLeg1_R/BackLeg2_R");
		backLegR3 = root.Find("Hip/BackLeg1_R/BackLeg2_R/BackLeg3_R");
		backLegR4 = root.Find("Hip/BackLeg1_R/BackLeg2_R/BackLeg3_R/BackLeg4_R");
		backLegR5 = root.Find("Hip/BackLeg1_R/BackLeg2_R/BackLeg3_R/BackLeg4_R/BackLeg5_R");

		earL = root.Find("Torso/Neck/Ear_L");
		earR = root.Find("Torso/Neck/Ear_R");

		earTipL = root.Find("Torso/Neck/Ear_L/EarTip_L");
		earTipR = root.Find("Torso/Neck/Ear_R/EarTip_R");

		meshFilter = gameObject.AddComponent<MeshFilter>();
		// Index pairs form the segments. 0-1, 1-2 and 2-3 chain the tail, and each leg's five
		// slots give four segments (for example 4-5 through 7-8). 24-25 and 26-27 give one segment
		// per ear, for 21 segments and 42 indices. Changing a bone count means changing this list,
		// the arrays of 28 and the slots in LateUpdate together.
		int[] indices = new int[] {0, 1, 1, 2, 2, 3, 4, 5, 5, 6, 6, 7, 7, 8, 9, 10, 10, 11, 11, 12, 12, 13, 14, 15, 15, 16, 16, 17, 17, 18, 19, 20, 20, 21, 21, 22, 22, 23, 24, 25, 26, 27};
		// Vertices start at the origin and normals at zero, so the mesh only takes shape after the
		// first LateUpdate.
		Vector3[] vertices = new Vector3[28];
		Color[] colors = new Color[28];
		for (int i = 0; i < 28; i++) {
			colors[i] = new Color(0.25f, 0.25f, 0.25f, 1);
		}
		Vector3[] normals = new Vector3[28];

		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.normals = normals;
		// With line topology, each index pair is drawn as a separate segment.
		mesh.SetIndices(indices, MeshTopology.Lines, 0);
		meshFilter.mesh = mesh;
	}

	/// <summary>
	/// This runs in LateUpdate so the bone positions already include this frame's animation when
	/// they are copied.
	/// </summary>
	public void LateUpdate() {
		Mesh mesh = meshFilter.mesh;
		// Mesh.vertices returns a copy, so the edited array has to be assigned back at the end.
		Vector3[] vertices = mesh.vertices;

		// Bone positions are in world space, but mesh vertices are in this object's local space.
		// Converting here keeps the lines on the bones even when this object is moved, rotated or
		// scaled.
		vertices[0] = transform.InverseTransformPoint(tail1.position);
		vertices[1] = transform.InverseTransformPoint(tail2.position);
		vertices[2] = transform.InverseTransformPoint(tail3.position);
		vertices[3] = transform.InverseTransformPoint(tail4.position);

		vertices[4] = transform.InverseTransformPoint(frontLegL1.position);
		vertices[5] = transform.InverseTransformPoint(frontLegL2.position);
		vertices[6] = transform.InverseTransformPoint(frontLegL3.position);
		vertices[7] = transform.InverseTransformPoint(frontLegL4.position);
		vertices[8] = transform.InverseTransformPoint(frontLegL5.position);

		vertices[9] = transform.InverseTransformPoint(frontLegR1.position);
		vertices[10] = transform.InverseTransformPoint(frontLegR2.position);
		vertices[11] = transform.InverseTransformPoint(frontLegR3.position);
		vertices[12] = transform.InverseTransformPoint(frontLegR4.position);
		vertices[13] = transform.InverseTransformPoint(frontLegR5.position);

		vertices[14] = transform.InverseTransformPoint(backLegL1.position);
		vertices[15] = transform.InverseTransformPoint(backLegL2.position);
		vertices[16] = transform.InverseTransformPoint(backLegL3.position);
		vertices[17] = transform.InverseTransformPoint(backLegL4.position);
		vertices[18] = transform.InverseTransformPoint(backLegL5.position);

		vertices[19] = transform.InverseTransformPoint(backLegR1.position);
		vertices[20] = transform.InverseTransformPoint(backLegR2.position);
		vertices[21] = transform.InverseTransformPoint(backLegR3.position);
		vertices[22] = transform.InverseTransformPoint(backLegR4.position);
		vertices[23] = transform.InverseTransformPoint(backLegR5.position);

		// Each side is written base then tip, so the pairs 24-25 and 26-27 run from each ear to
		// its own tip.
		vertices[24] = transform.InverseTransformPoint(earL.position);
		vertices[25] = transform.InverseTransformPoint(earTipL.position);
		vertices[26] = transform.InverseTransformPoint(earR.position);
		vertices[27] = transform.InverseTransformPoint(earTipR.position);

		mesh.vertices = vertices;
	}
}
