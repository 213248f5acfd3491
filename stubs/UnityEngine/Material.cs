// Part of the headless stand-in for the Unity engine (UnityEngine.dll): materials, property
// blocks and global shader properties. There are no shaders: a Material returns exactly what was
// stored in it, and an unset property reads as zero (or null).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		// Colors and vectors share one store, as in Unity (a color property is a vector).
		private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

		internal Material() { name = ""; }

		public Material(Material source)
		{
			name = source != null ? source.name : "";
			if (source == null) return;
			vectors = new Dictionary<string, Vector4>(source.vectors);
			floats = new Dictionary<string, float>(source.floats);
			textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
			textures = new Dictionary<string, Texture>(source.textures);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
		}

		// The shader source is not compiled; the material starts empty.
		public Material(string contents) { name = ""; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector2 v; return textureOffsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero; }
			set { textureOffsets["_MainTex"] = value; }
		}

		public Color GetColor(string propertyName)
		{
			Vector4 v;
			return vectors.TryGetValue(propertyName, out v) ? new Color(v.x, v.y, v.z, v.w) : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color)
		{
			vectors[propertyName] = new Vector4(color.r, color.g, color.b, color.a);
		}

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return vectors.TryGetValue(propertyName, out v) ? v : new Vector4(0f, 0f, 0f, 0f);
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			return floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		// A texture the scene set on the material (the host's builders), else null.
		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public void SetMatrix(string propertyName, Matrix4x4 matrix)
		{
			matrices[propertyName] = matrix;
		}

		// Unity API; the zero matrix when never set.
		public Matrix4x4 GetMatrix(string propertyName)
		{
			Matrix4x4 m;
			return matrices.TryGetValue(propertyName, out m) ? m : new Matrix4x4();
		}

		// No shader, so no tags: always the default.
		public string GetTag(string tag, bool searchFallbacks, string defaultValue)
		{
			return defaultValue;
		}

		public bool SetPass(int pass)
		{
			return true;
		}
	}

	// Nothing is drawn, so the properties are not kept.
	public sealed class MaterialPropertyBlock
	{
		public void AddFloat(string name, float value)
		{
		}

		public void Clear()
		{
		}
	}

	public sealed class Shader : Object
	{
		private Shader() { }

		private static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
		private static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();

		// Global floats and colors are read back (GetGlobalFloat, GetGlobalColor); matrices are not kept.
		public static void SetGlobalColor(string propertyName, Color color)
		{
			globalColors[propertyName] = color;
		}

		// Unity API; clear black when never set.
		public static Color GetGlobalColor(string propertyName)
		{
			Color c;
			return globalColors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			globalFloats[propertyName] = value;
		}

		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat)
		{
		}

		// For the engine's Reset: forget all global properties.
		internal static void ResetGlobals()
		{
			globalFloats.Clear();
			globalColors.Clear();
		}

		// Unity API; 0 when never set.
		public static float GetGlobalFloat(string propertyName)
		{
			float f;
			return globalFloats.TryGetValue(propertyName, out f) ? f : 0f;
		}
	}
}
