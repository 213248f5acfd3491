// The host's prefabs: the engine assets that scenes hand to the scripts (text renderers, the dialog box,
// the action menu), built from the real components with blank art, and the placeholder sound clips that
// Resources.Load finds by name.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	public static void RegisterAll()
	{
		EngineHost.RegisterAsset("ActionModal", () => ActionModal());
		foreach (var clip in new[] { "MarkerStakeSound", "OptionChooseSound", "test-sound" })
		{
			string name = clip;
			EngineHost.RegisterAsset(name, () => new AudioClip(name, 1f));
		}
	}

	/// <summary>A unit quad: blank art with a size, for what the scripts measure by renderer bounds.</summary>
	public static Mesh Quad()
	{
		var mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		mesh.colors = new[] { Color.white, Color.white, Color.white, Color.white };
		mesh.RecalculateBounds();
		return mesh;
	}

	public static GameObject Blank(string name, GameObject parent)
	{
		var go = Scenes.Make(name, parent);
		go.AddComponent<MeshFilter>().mesh = Quad();
		go.AddComponent<MeshRenderer>().material = new Material("blank");
		return go;
	}

	/// <summary>A TextRenderer on the given object with a layer (a child GUIText) for each token, then the
	/// plain layer (token "").</summary>
	public static T Text<T>(GameObject go, params string[] tokens) where T : TextRenderer
	{
		var renderer = go.AddComponent<T>();
		renderer.layers = new List<TextRendererLayer>();
		foreach (var token in new List<string>(tokens) { "" })
		{
			var layer = Scenes.Make("Layer" + token, go);
			renderer.layers.Add(new TextRendererLayer { token = token, guiText = layer.AddComponent<GUIText>() });
		}
		return renderer;
	}

	public static TextRenderer Text(GameObject go)
	{
		return Text<TextRenderer>(go);
	}

	/// <summary>The style tokens that DialogLineStyle writes into dialog text (speaker labels, the
	/// computer game's styles), each drawn by its own layer.</summary>
	public static readonly string[] DialogTokens = { "*", "~", "^", "|", "@", "$" };

	public static GameObject DialogBox()
	{
		return EngineHost.Prefab(() => {
			var go = Scenes.Make("DialogBox");
			var box = go.AddComponent<DialogBox>();
			box.backdrop = Blank("Backdrop", go);
			box.triangle = Blank("Triangle", go);
			box.overlay = Blank("Overlay", go);
			go.SetActive(true);
			return go;
		});
	}

	public static GameObject DialogText()
	{
		return EngineHost.Prefab(() => {
			var go = Scenes.Make("DialogText");
			Text<TextRenderer>(go, DialogTokens);
			go.SetActive(true);
			return go;
		});
	}

	public static GameObject DialogButton()
	{
		return EngineHost.Prefab(() => {
			var go = Scenes.Make("DialogButton");
			var trigger = go.AddComponent<GUITrigger>();
			trigger.screenSpace = true;
			Text<TextRendererButton>(go, DialogTokens);
			go.SetActive(true);
			return go;
		});
	}

	/// <summary>The action menu: a Modal panel (Box, Glow, Triangle with GUIMesh, a GUITrigger on the
	/// root) and a TextMesh for its label.</summary>
	public static GameObject ActionModal()
	{
		return EngineHost.Prefab(() => {
			var go = Scenes.Make("ActionModal");
			go.AddComponent<GUITrigger>();
			foreach (var part in new[] { "Box", "Glow", "Triangle" })
			{
				var child = Blank(part, go);
				child.AddComponent<GUIMesh>();
			}
			Scenes.Make("Label", go).AddComponent<TextMesh>();
			var modal = go.AddComponent<ActionModal>();
			modal.boxSize = new Vector2(0.1f, 0.1f);
			modal.triangleSize = 0.02f;
			modal.padding = 0.01f;
			go.SetActive(true);
			return go;
		});
	}
}
