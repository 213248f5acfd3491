/*
 * Holds the blend state for one animation layer of gestures. SetGesture picks a dominant gesture
 * and a mode, and UpdateBlend drives that gesture's blendWeight each frame. UpdateNormalize runs
 * after the gestures update and spreads the change in the dominant gesture's weight across the
 * layer's other active gestures. Off mode makes both updates do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GestureBlend {

	// What layer are the gestures in?
	public int layer;
	
	public GestureBlendMode mode;
	
	public Gesture dominantGesture;
	
	public Gesture[] gesturesInLayer;
	
	public float weight;
	
	public float blend;
	
	public float blendTarget;
	
	public float blendVelocity;
	
	public float blendAcceleration;
	
	public float blendSpeed = Mathf.Infinity;

	// Force a new gesture if another one is active in the layer.
	public void SetGesture (Gesture g, GestureBlendMode m = GestureBlendMode.Off) {
	
		// The requested mode only applies to looping main clips; any other clip forces Off.
		mode = g.mainClip.wrapMode == WrapMode.Loop ? m : GestureBlendMode.Off;
		dominantGesture = g;
		
		weight = g.weight;
		blend = weight;
		blendTarget = g.weight;
		blendVelocity = 0;
		
		if (m == GestureBlendMode.Blend || m == GestureBlendMode.BlendManual) {
			if (g.state == GestureState.Inactive) {
				g.EnterMainLoop();
			}
		}
		
		if (mode == GestureBlendMode.Auto || mode == GestureBlendMode.Off) {
			g.blendWeight = 1;
		} else {
			g.blendWeight = g.weight;
		}
		
		if (mode == GestureBlendMode.Off) {
			foreach (Gesture h in gesturesInLayer) {
				h.blendWeight = 1;
			}
		}
		
	}
	
	public void UpdateBlend () {
	
		if (dominantGesture == null || mode == GestureBlendMode.Off) return;
		
		if (mode == GestureBlendMode.Blend) {
			blend = Maths.AccelerateTowards(blend, blendTarget, ref blendVelocity, blendAcceleration, blendSpeed);
			dominantGesture.blendWeight = blend;
		} else if (mode == GestureBlendMode.BlendManual) {
			dominantGesture.blendWeight = blend;
		}
		
	}

	public void UpdateNormalize () {
	
		if (dominantGesture == null || mode == GestureBlendMode.Off) return;
	
		// Example: if the dominant weight rose from 0.2 to 0.6, delta is -0.4, and with two other
		// active gestures each blendWeight falls by 0.2, clamped to [0, 1].
		float delta = weight - dominantGesture.weight;
		
		List<Gesture> gestures = new List<Gesture>();
		
		foreach (Gesture g in gesturesInLayer) {
			if (g.state != GestureState.Inactive && g != dominantGesture && g.weight > 0) {
				gestures.Add(g);
			}
		}
		
		if (gestures.Count > 0) {
			float deltaNormalized = delta / gestures.Count;
			
			foreach (Gesture g in gestures) {
				g.blendWeight = Mathf.Clamp01(g.blendWeight + deltaNormalized);
			}
		}
		
		// Stored so that the next frame's delta measures only that frame's change.
		weight = dominantGesture.weight;
		
	}

}
