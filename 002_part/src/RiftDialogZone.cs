/*
 * Loads an XML script of chunks of lines and hands out one line at a time. Curly braces become
 * italics and square brackets bold, and lines over 21 visible characters are logged. In global
 * mode, running out of lines fires "advance-chunk", which moves every following zone to the next
 * chunk, and running out of chunks fires "end-scene", which deactivates the zones. Otherwise only
 * the first chunk is read.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class RiftDialogZone : MonoBehaviour {
	
	public TextAsset dialogText;
	public bool followGlobalChunkProgress = false;
	
	/// <summary>
	/// Outer list holds one entry per chunk element, inner list one formatted string per line
	/// element.
	/// </summary>
	List<List<string>> chunks;
	int chunkIndex;
	int lineIndex;
	
	void Start () {
		ParseConversation();

		if (followGlobalChunkProgress) {
			// Registered by each following zone, so a single event moves all of them forward
			// together.
			EventManager.AddEventListener("advance-chunk", () => {
				chunkIndex += 1;
				lineIndex = 0;
			});
		}
		
		EventManager.AddEventListener("end-scene", () => {
			gameObject.SetActive(false);
		});
	}
	
	void ParseConversation () {
		var xml = new XmlDocument();
		// No external resources are resolved while the XML is loaded.
		xml.XmlResolver = null;
		xml.LoadXml(dialogText.text);
		
		chunks = new List<List<string>>();
		foreach (XmlNode chunkNode in xml.DocumentElement.SelectNodes("chunk")) {
			
			var chunk = new List<string>();
			foreach (XmlNode lineNode in chunkNode.SelectNodes("line")) {
				var lineText = string.Empty;
				
				// Each source line is trimmed and rejoined with newlines, e.g. "  Hi\n  {you}"
				// becomes "Hi\n<i>you</i>" after conversion and the final trim.
				foreach(string substr in lineNode.InnerText.Split('\n')) {
					var l = substr.Trim();
					// Counts only the text that will show, without markers; overlong lines are
					// logged, not cut.
					if (l.Replace("{", string.Empty).Replace("}", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty).Length > 21) {
						Debug.Log(">21: " + l);
					}
					lineText += l + "\n";
				}
				
				lineText = lineText.Replace("{", "<i>").Replace("}", "</i>");
				lineText = lineText.Replace("[", "<b>").Replace("]", "</b>");

				chunk.Add (lineText.Trim());
			}
			
			chunks.Add(chunk);
		}
	}

	/// <summary>
	/// The display calls this with false when a new zone comes into view, to show the current line
	/// without moving on.
	/// </summary>
	public string GetLine(bool advance = true) {
		if (advance) {
			lineIndex += 1;
		}
		
		//We're trying to play via global progress
		if (followGlobalChunkProgress) {
		
			if (chunkIndex < chunks.Count) {
				if (lineIndex >= chunks[chunkIndex].Count) {
					EventManager.TriggerEvent ("advance-chunk");
				}
			}
		
			// Past the last chunk, every zone is deactivated and null returned.
			if (chunkIndex >= chunks.Count) {
				EventManager.TriggerEvent ("end-scene");
				return null;
			}
			
			return chunks[chunkIndex][lineIndex];
		}
		
		//Just go through chunk 0 lines (ignore global state)
		else {
			// Ignores chunkIndex; after the last line every call returns null.
			if (lineIndex >= chunks[0].Count) {
				return null;
			}
			
			return chunks[0][lineIndex];
		}
	}
}
