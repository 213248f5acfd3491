/*
 * Describes one audio fade read from an XML node and applies it through AudioEventManager.main.
 * FromXmlNode fills the fields, and Run then picks the call from the direction and from whether
 * clipName is the literal "all", which targets every clip except those in exceptions.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class DialogAudioFadeEvent {

	public FadeDirection direction;
	public string clipName;
	public float speed;
	public bool destroy;
	public List<string> exceptions;
	public float target;

	public void Run () {
		if (clipName == "all") {
			if (direction == FadeDirection.fadeOut) {
				AudioEventManager.main.FadeOutAll(speed, exceptions, destroy);
			} else if (direction == FadeDirection.fadeIn) {
				AudioEventManager.main.FadeInAll(speed, exceptions);
			} else if (direction == FadeDirection.fadeTo) {
				AudioEventManager.main.FadeAllTo(target, speed, exceptions);
			}
		} else {
			if (direction == FadeDirection.fadeOut) {
				AudioEventManager.main.FadeOut (clipName, speed, destroy);
			} else if (direction == FadeDirection.fadeIn) {
				AudioEventManager.main.FadeIn (clipName, speed);
			} else if (direction == FadeDirection.fadeTo) {
				AudioEventManager.main.FadeTo (clipName, target, speed, false);
			}
		}
	}

	static public DialogAudioFadeEvent FromXmlNode (XmlNode audioFadeEventNode) {
		DialogAudioFadeEvent audioFadeEvent = new DialogAudioFadeEvent ();
		audioFadeEvent.clipName = audioFadeEventNode.Attributes ["clip"].Value;

		// The clip and direction attributes must be present; a direction other than in, out or to
		// leaves the enum default, fadeIn.
		if (audioFadeEventNode.Attributes ["direction"].Value == "in") {
			audioFadeEvent.direction = FadeDirection.fadeIn;
		} else if (audioFadeEventNode.Attributes ["direction"].Value == "out") {
			audioFadeEvent.direction = FadeDirection.fadeOut;
		} else if (audioFadeEventNode.Attributes ["direction"].Value == "to") {
			audioFadeEvent.direction = FadeDirection.fadeTo;
			// target is read only for "to". Convert.ToSingle parses with the invariant culture.
			audioFadeEvent.target = System.Convert.ToSingle (audioFadeEventNode.Attributes ["target"].Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		if (audioFadeEventNode.Attributes ["destroy"] != null) {
			// Only the exact value "true" enables destroy.
			audioFadeEvent.destroy = audioFadeEventNode.Attributes ["destroy"].Value == "true" ? true : false;
		}

		if (audioFadeEventNode.Attributes ["exceptions"] != null) {
			// The value is split on commas without trimming, so "a, b" yields "a" and " b".
			audioFadeEvent.exceptions = new List<string>(audioFadeEventNode.Attributes ["exceptions"].Value.Split (','));
		} else {
            audioFadeEvent.exceptions = new List<string>();
		}


		if (audioFadeEventNode.Attributes ["time"] != null) {
			// A duration in seconds becomes a rate: time 4 gives speed 0.25, and time 0 becomes
			// 0.001, giving speed 1000.
			float t = System.Convert.ToSingle (audioFadeEventNode.Attributes ["time"].Value, System.Globalization.CultureInfo.InvariantCulture);
			// Prevent divide-by-zero error
			if (t == 0) {
				t = 0.001f;
			}

			audioFadeEvent.speed = 1f / t;
		} else {
			// Without time, the speed attribute is required; the named preset maps to 0.125 and
			// any other value is parsed as a float.
			string tmp = audioFadeEventNode.Attributes ["speed"].Value;
			switch (tmp) {
			case "xanadu-scene-out":
				audioFadeEvent.speed = 0.125f;
				break;
			default:
				audioFadeEvent.speed = System.Convert.ToSingle (tmp, System.Globalization.CultureInfo.InvariantCulture);
				break;
			}
		}

		return audioFadeEvent;
	}

	public enum FadeDirection {
		fadeIn,
		fadeOut,
		fadeTo
	}
}
