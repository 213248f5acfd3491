using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns all of a character's gestures, grouping them by name and layer, and runs their blends each
/// frame.
/// </summary>
public class CharacterGestures : MonoBehaviour {

	// Animation layer for the first gesture. Default to base layer if not specified.
	public int baseAnimationLayer = 0;

	// Animations for short gestures (wave, nod, etc.).
	public Gesture[] gestures;

	// Parsed gesture list.
	[NonSerialized] [HideInInspector]
	public Dictionary<string, Gesture> gesturesByName;

	[NonSerialized] [HideInInspector]
	public Dictionary<int, Gesture[]> gesturesByLayer;

	[NonSerialized] [HideInInspector]
	public Dictionary<int, GestureBlend> blends;

	// Overall gesture weighting.
	// In some games you may want a character's animations to reflect some constraint on him,
	// e.g. he may be too sick to move around, or incapacitated in some way.
	// This way you can turn off the morale gesture animations though this weight, and
	// set sickness or incapacitated animations to be played in the Transition Layer given his condition.
	//
	// Can be useful to reduce weighting due to character wounds, distance from actor source (instead of full on,
	// have character be partially in their direction), etc. (maybe for a single game, consider different approaches
	// for different scenarios, some where there are special blending rules etc.)
	//
	// NOTE: Cannot use Animation.Blend functionality because we need some way to distinguish allowable gestures.
	[NonSerialized] [HideInInspector]
	public float baseWeight = 1f;
	
	// Map gestures by name.
	// Map gestures by layer in order of precendence.
	// Set up animation layers for all the gestures as well as base layer.
	public void Awake () {
		
		gesturesByName = new Dictionary<string, Gesture>();
		gesturesByLayer = new Dictionary<int, Gesture[]>();
		blends = new Dictionary<int, GestureBlend>();
		
		// Sort gestures in order of precendence.
		Gesture[] sortedGestures = new Gesture[gestures.Length];
		
		for (int c = 0; c < gestures.Length; c++) {
			sortedGestures[c] = gestures[c];
		}
		
		// The copy is sorted so the inspector array keeps its order, which is also the order
		// Update runs gestures in.
		Array.Sort<Gesture>(sortedGestures);
		
		// Add gestures to lists.
		
		int i = 0;
		
		// Distribute the gestures over layers
		foreach (Gesture G in sortedGestures) {
			
			// Duplicate names overwrite silently, so the later gesture in layer order wins the
			// name lookup.
			gesturesByName[G.name] = G;
			
			// List of gestures on this layer.
			List<Gesture> layer;
			
			// Add gesture to layer.
			if (gesturesByLayer.ContainsKey(G.layer)) {
				// The layer array is rebuilt on each insert, sorted, and reversed to put the
				// highest layer first.
				layer = new List<Gesture>(gesturesByLayer[G.layer]);
			} else {
				layer = new List<Gesture>();
			}
			
			layer.Add(G);
			
			// Gestures are always added from least specific to most specific.
			// In the array, they should go from most specific to least specific.
			layer.Sort();
			layer.Reverse();
			
			// Store into gesture array.
			gesturesByLayer[G.layer] = layer.ToArray();
			
			G.baseWeight = baseWeight;
			// Every gesture gets three Unity layers (main, in/out, and one spare), so animation
			// layers never collide between gestures.
			G.Setup(animation, baseAnimationLayer + 3 * i++);
		}
		
		// Add blend modes
		foreach (int key in gesturesByLayer.Keys) {
			GestureBlend b = new GestureBlend();
			b.layer = key;
			b.gesturesInLayer = gesturesByLayer[key];
			blends[key] = b;
		}
		
	}
	
	public void Update () {
	
		// Blend weights are set before gestures update, and leftover weight is redistributed
		// after, so each frame sees this frame's weights.
		foreach (GestureBlend blend in blends.Values) {
			blend.UpdateBlend();
		}
	
		foreach (Gesture gesture in gestures) {
			gesture.baseWeight = baseWeight;
			gesture.Update();
		}
		
		foreach (GestureBlend blend in blends.Values) {
			blend.UpdateNormalize();
		}
		
	}
	
	// Enter an animation by name.
	public void Enter (string name) {
		
		// An unknown name throws KeyNotFoundException; the same applies to Exit, Blend and Reset.
		Gesture s = gesturesByName[name];
		GestureBlend b = blends[s.layer];
		
		s.Enter();
		// Entering always makes this gesture the layer's dominant one in Auto mode.
		b.SetGesture(s, GestureBlendMode.Auto);
		
	}
	
	// Exit an animation by name.
	public void Exit (string name, bool sameLayer = false) {
	
		Gesture s = gesturesByName[name];
		GestureBlend b = blends[s.layer];
		
		s.Exit();
		
		// Leaving the dominant gesture in Auto mode lets it fade out normally.
		if (b.dominantGesture == s) {
			b.mode = GestureBlendMode.Auto;
		}
		
		// Also exits the rest of the layer and stops its blending.
		if (sameLayer) {
			b.dominantGesture = null;
			b.mode = GestureBlendMode.Off;
			foreach (Gesture R in b.gesturesInLayer) {
				if (s != R) {
					R.Exit();
				}
			}
		}
		
	}
	
	// Exit all animations in a layer.
	public void ExitLayer (int layer) {
	
		GestureBlend b = blends[layer];
		b.dominantGesture = null;
		b.mode = GestureBlendMode.Off;

		foreach (Gesture R in b.gesturesInLayer) {
			R.Exit();
		}
		
	}
	
	// Blend with another animation in the same layer (can't blend instant-only animations)
	public void Blend (string name, float weight, float acceleration = 0, float speed = Mathf.Infinity) {
	
		Gesture gesture = gesturesByName[name];
		GestureBlend blend = blends[gesture.layer];
		
		// A positive acceleration eases toward the weight; zero or less jumps to it straight away.
		if (acceleration > 0) {
			blend.SetGesture(gesture, GestureBlendMode.Blend);
		} else {
			blend.SetGesture(gesture, GestureBlendMode.BlendManual);
			blend.blend = weight;
		}
		
		// These are set after SetGesture because SetGesture resets the blend values from the
		// gesture.
		blend.blendVelocity = 0;
		blend.blendTarget = weight;
		blend.blendSpeed = speed;
		blend.blendAcceleration = acceleration;
		
	}
	
	public void Reset (string name) {
	
		gesturesByName[name].Reset();
		
	}
	
	// Exit all animations.
	public void ExitAll () {
		foreach (Gesture s in gestures) {
			s.Exit();
		}
	}

	// Reset all animations.
	public void ResetAll () {
		foreach (Gesture s in gestures) {
			s.Reset();
		}
	}
}
