/*
 * Animates a typewriter model from key and return events. Each key advances a column and presses a
 * random key; each return resets the column and advances a row. Update eases the carriage and the
 * paper scroll toward those integer positions. It also decays a jolt that shakes the paper and the
 * body in a random tilt direction. Events arrive from the event manager and from debug keys.
 */
using UnityEngine;

public class XanaduTypewriter : MonoBehaviour {
  public Transform typewriter;
  public Transform carriage;
  public Transform paper;
  public Transform keys;

  public float carriageExtent;
  public int maxColumns;

  protected int row;
  protected int column;
  protected float columnWidth;
  protected float columnPosition;
  protected float columnPositionVelocity;
  protected float rowHeight;
  protected float rowPosition;
  protected float rowPositionVelocity;
  protected float pageTilt;
  protected float pageJolt;
  protected float pageJoltVelocity;
  protected Transform[] allKeys;

  public void Start () {
    row = 0;
    column = 0;

    if (maxColumns == 0) maxColumns = DialogManager.MAX_COLUMNS;

    rowHeight = 1f / 16f;
    // Carriage travel of twice carriageExtent is split into columns; an extent of 0.5 with 50
    // columns gives 0.02 per column.
    columnWidth = carriageExtent * 2 / maxColumns;

    allKeys = new Transform[keys.childCount];
    int i = 0;
    foreach (Transform t in keys) {
      allKeys[i++] = t;
    }

    EventManager.AddEventListener("typewriter-on-key", OnTypeCharacter, false);
    EventManager.AddEventListener("typewriter-on-return", OnCarriageReturn, false);

    DebugManager.main.AddKey(KeyCode.V, OnTypeCharacter);
    DebugManager.main.AddKey(KeyCode.Return, OnCarriageReturn);
  }

  public void Update () {
    float desiredCarriagePos = column * columnWidth;
    float desiredPaperPos = row * rowHeight;
    columnPosition = Mathf.SmoothDamp(columnPosition, desiredCarriagePos, ref columnPositionVelocity, 0.2f, 2f);
    rowPosition = Mathf.SmoothDamp(rowPosition, desiredPaperPos, ref rowPositionVelocity, 0.1f);
    pageJolt = Mathf.SmoothDamp(pageJolt, 0, ref pageJoltVelocity, 0.2f);

    // The offset puts column 0 at -carriageExtent.
    carriage.localPosition = new Vector3(columnPosition - carriageExtent, 0, 0);
    paper.localScale = new Vector3(1, 1, Mathf.Lerp(1f, 1.1f, pageJolt));
    paper.localEulerAngles = new Vector3(0, Mathf.Lerp(-1, 1, pageTilt) * pageJolt, 0);
    typewriter.localPosition = new Vector3(Mathf.Lerp(-0.005f, 0.005f, pageTilt) * pageJolt, 0, 0);
    typewriter.localEulerAngles = new Vector3(0, Mathf.Lerp(-0.25f, 0.25f, pageTilt) * pageJolt, 0);
    // The texture scrolls instead of the paper moving; with rowHeight 1/16, sixteen rows span one
    // texture height.
    paper.renderer.material.mainTextureOffset = new Vector2(0, -rowPosition);

    foreach (Transform t in allKeys) {
      // Pressed keys rise back at 0.4 per second, so a -0.06 press returns in 0.15 s.
      t.localPosition = new Vector3(0, 0, Mathf.MoveTowards(t.localPosition.z, 0, Time.deltaTime * 0.4f));
    }
  }

  public void OnTypeCharacter () {
    pageTilt = Random.value * 2 - 1;
    pageJolt = 0.5f;
    column++;
    // Reaching maxColumns plays the return sound and wraps, so column stays below maxColumns
    // between calls.
    if (column == maxColumns) {
      XanaduTypewriterSound.main.OnPlayReturn();
      OnCarriageReturn();
    }

    Transform t;
    // About 15% of presses go to the last child key; the rest pick among the others.
    if (Random.value > 0.85f) {
      t = allKeys[allKeys.Length - 1];
    }
    else {
      t = allKeys[(int)(Random.value * (allKeys.Length - 1))];
    }
    t.localPosition = new Vector3(0, 0, -0.06f);
  }

  public void OnCarriageReturn () {
    pageTilt = Random.value * 2 - 1;
    pageJolt = 1;
    column = 0;
    row++;
  }
}
