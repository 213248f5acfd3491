using System.Collections.Generic;
using UnityEngine;

/*
 * Label in top right corner that shows the current road name
 */
public class OverworldRoadmapTitleDisplay : MonoBehaviour {

  public static OverworldRoadmapTitleDisplay main;

  public TextRenderer textRenderer;
  public Transform backdrop;

  void Awake() {
    main = this;
  }

  /// <summary>
  /// Holds each road the truck is in, once each; the newest entry is shown when the current one is
  /// left.
  /// </summary>
  private List<string> titleStack = new List<string>();
  private string currentTitle = string.Empty;

  public void SetTitle(string title) {
                
    textRenderer.Clear();
    textRenderer.Parse(title.ToUpper());
    currentTitle = title;

    //resize backdrop
    Vector3 newScale = Vector3.one;
    // Width is the text width plus one character, times 10, to match the backdrop scale.
    newScale.x = (textRenderer.CurrentWidth) + (this.textRenderer.charSize.x / Camera.main.pixelWidth);
    newScale.x *= 10f;
    
    newScale.y = (this.textRenderer.charSize.y * 1.25f) / Camera.main.pixelHeight;
    newScale.y *= 10f;

    this.backdrop.localScale = newScale;
    
    Vector3 titlePosition = this.textRenderer.transform.position;
    titlePosition.z = 0;

    // The backdrop is lowered by a third of a character height to sit behind the text.
    titlePosition.y -= (this.textRenderer.charSize.y) / 3f / Camera.main.pixelHeight;
    backdrop.localPosition = titlePosition;
  }

  public void PushTitle(string title) {
    if(!titleStack.Contains(title)) {
      titleStack.Add(title);
    }

    // A new title only shows if nothing is shown yet, or the shown road was already left; otherwise it waits on the stack.
    if(currentTitle == string.Empty || !titleStack.Contains(currentTitle)) {
      SetTitle(title);
    }
  }

  public void PopTitle(string title) {
    if(!titleStack.Contains(title)) {
      return;
    }

    titleStack.Remove(title);

    // Leaving the last road keeps its title shown, since nothing replaces it.
    if(currentTitle == title) {
      if(titleStack.Count>0) {
        SetTitle(titleStack[titleStack.Count - 1]);
      }
    }
  }
}
