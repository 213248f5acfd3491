// Part of the headless stand-in for the Unity engine (UnityEngine.dll): immediate-mode drawing
// and mesh submission. Nothing is drawn; the calls are accepted and do nothing.
namespace UnityEngine
{
	public static class GL
	{
		public const int LINES = 1;
		public const int TRIANGLES = 4;

		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(UnityEngine.Color c) { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Clear(bool clearDepth, bool clearColor, UnityEngine.Color backgroundColor) { }
		public static void LoadOrtho() { }
		public static void MultMatrix(Matrix4x4 mat) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }

		// The stand-in's projection convention is already the GPU's.
		public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture)
		{
			return proj;
		}
	}

	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties)
		{
		}
	}
}
