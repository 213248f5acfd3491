/*
 * Places a dialog backdrop, a pointer triangle and an overlay around an anchor point in the 0-to-1
 * viewport range, keeps the backdrop inside the screen edges, and fades the three in and out.
 * Sizes come from renderer bounds, with x widths multiplied by the height-over-width aspect, and
 * are cached. The Width and Height setters rescale and refresh that cache, and the Position setter
 * stores the anchor and repositions at once. Each Update repositions and eases material alpha
 * toward targets chosen by RepositionBackdrop, while the fade coroutines write alpha directly and
 * pair with Show and Hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogBox : MonoBehaviour {

	public static float dialogBoxFadeTime = 0.4f;

    public GameObject backdrop;
    public GameObject triangle;
    public GameObject overlay;
    public bool showArrow;
    public static float overlayAlbedo = 1.0f;
    private float screenSnapPadding = 0.025f;

    private Vector2 basePosition;
    private Vector2 triangleSize;
    private Vector2 backdropSize;
    /// <summary>
    /// Backdrop size per unit of localScale, measured once in Awake; the Width and Height setters
    /// divide by it to turn a wanted size into a scale.
    /// </summary>
    private Vector2 originalBackdropSize;
    private float overlayMultiplier;
    private float targetBackdropAlpha, targetTriangleAlpha;
    private float aspect;

    void Awake () {
        aspect = (float)Camera.main.pixelHeight / (float)Camera.main.pixelWidth;
        UpdateCachedElementSizes();
        // Sizes must be cached first, as done above. Example: a measured backdropSize.x of 0.3 at
        // localScale.x 1.5 gives 0.2, so a later Width of 0.4 sets localScale.x to 2.
        originalBackdropSize = new Vector2(backdropSize.x / backdrop.transform.localScale.x, backdropSize.y / backdrop.transform.localScale.y);
    }

    void Update () {
        aspect = (float)Camera.main.pixelHeight / (float)Camera.main.pixelWidth;
        RepositionBackdrop();
        UpdateBackdropAlpha();
    }
    private void UpdateBackdropAlpha(){
        float a = backdrop.renderer.material.GetFloat("_Alpha");
        // Using Time.deltaTime as the Lerp factor closes that fraction of the remaining gap each
        // frame, about 1.7% at 60 fps. Reading the value back from the material lets a fade
        // coroutine's writes become the new starting point.
        a = Mathf.Lerp(a, targetBackdropAlpha, Time.deltaTime);
        backdrop.renderer.material.SetFloat("_Alpha", a);

        float t = triangle.renderer.material.GetFloat("_Alpha");
        t = Mathf.Lerp(t, targetTriangleAlpha, Time.deltaTime);
        // With showArrow off, 0 is written back, so the stored alpha stays 0 and the arrow eases
        // in from nothing once showArrow is turned on.
        triangle.renderer.material.SetFloat("_Alpha", showArrow ? t: 0f);
    }
    private void UpdateCachedElementSizes() {
        triangleSize.x = (triangle.renderer.bounds.max.x - triangle.renderer.bounds.min.x) * aspect;
        triangleSize.y = triangle.renderer.bounds.max.y - triangle.renderer.bounds.min.y;
        backdropSize.x = (backdrop.renderer.bounds.max.x - backdrop.renderer.bounds.min.x) *aspect;
        backdropSize.y = backdrop.renderer.bounds.max.y - backdrop.renderer.bounds.min.y;
    }
    private void RepositionBackdrop() {
		// Centre limits keep the whole backdrop inside the padded screen; with Width 0.3 and
		// padding 0.025, x is held between 0.175 and 0.825.
		float minx = Width / 2f + screenSnapPadding;
		float maxx = 1f - screenSnapPadding - (Width / 2f);
		float miny = Height / 2f + screenSnapPadding;
		float maxy = 1f - screenSnapPadding - (Height / 2f);

        // The backdrop centre sits above the anchor by the triangle height plus half its own
        // height. When that must be clamped, the box no longer rests on the anchor, so the arrow
        // fades out and the backdrop eases to 0.8 alpha.
        float p = (basePosition.y + triangleSize.y + backdropSize.y/2.0f);
        if (p < miny || p > maxy){
            targetBackdropAlpha = 0.8f;
            targetTriangleAlpha = 0.0f;
        }
        else {
            targetBackdropAlpha = 1.0f;
            targetTriangleAlpha = 1.0f;
        }
		backdrop.transform.position = new Vector3(Mathf.Clamp(basePosition.x, minx, maxx), Mathf.Clamp(p, miny, maxy), backdrop.transform.position.z);
        // Left and Right read the backdrop position just set above, so the backdrop must move
        // first; the triangle stays a triangle width inside its edges and hangs below its bottom
        // edge.
        triangle.transform.position = new Vector3(Mathf.Clamp(basePosition.x, Left + triangleSize.x, Right - triangleSize.x), backdrop.transform.position.y - Height/2.0f - triangleSize.y, triangle.transform.position.z);
        overlay.transform.position = backdrop.transform.position;
        overlay.renderer.material.SetFloat("_Albedo", overlayMultiplier * overlayAlbedo);
    }

    public float Width {
        get {
            return backdropSize.x;
        } set {
            backdrop.transform.localScale = new Vector3(value / originalBackdropSize.x, backdrop.transform.localScale.y, backdrop.transform.localScale.z);
            Vector3 overlayScale = overlay.transform.localScale;
            // Overlay width is 1.5 times the backdrop width and its height two thirds of that:
            // Width 0.4 gives an overlay scale of 0.6 by about 0.4.
            overlayScale.x = value * 1.5f;
            overlayScale.y = overlayScale.x * 0.6667f;
            overlay.transform.localScale = overlayScale;
            UpdateCachedElementSizes();
        }
    }

    public float Height {
        get {
            return backdropSize.y;
        } set {
            backdrop.transform.localScale = new Vector3(backdrop.transform.localScale.x, value / originalBackdropSize.y, backdrop.transform.localScale.z);
            // Height 0.1 gives a multiplier of 0.4; heights of 0.25 or more give 1, and 0.0625 or
            // less give 0.25.
            overlayMultiplier = Mathf.Clamp(value * 4f, 0.25f, 1f);
            UpdateCachedElementSizes();
            RepositionBackdrop();
        }
    }

    public float Top {
        get {
            return backdrop.transform.position.y + backdropSize.y / 2.0f;
        }
    }

    public float Left {
        get {
            return backdrop.transform.position.x - backdropSize.x / 2.0f;
        }
    }

    public float Right {
        get {
            return backdrop.transform.position.x + backdropSize.x / 2.0f;
        }
    }

    public float Center {
        get {
            return backdrop.transform.position.x;
        }
    }

    public Vector2 Position {
        get {
            return basePosition;
        } set {
            basePosition = value;
            RepositionBackdrop();
        }
    }

    public void SetPositionFromWorld (Vector3 worldPosition) {
        Vector3 p = Camera.main.WorldToViewportPoint(worldPosition);
        Position = new Vector2(p.x, p.y);
    }
	
    public void UpdateHorizontalPositionFromWorld (Vector3 worldPosition) {
        Vector3 p = Camera.main.WorldToViewportPoint(worldPosition);
        Position = new Vector2(p.x, basePosition.y);
    }

    public void Hide(){
        backdrop.renderer.enabled = false;
        triangle.renderer.enabled = false;
        overlay.renderer.enabled = false;
        gameObject.SetActive(false);
    }

    public void Show(){
        backdrop.renderer.enabled = true;
        triangle.renderer.enabled = true;
        overlay.renderer.enabled = true;
        gameObject.SetActive(true);
    }

    public IEnumerator AnimateFadeIn(float duration){
        Show();
        float elapsed = 0.0f;
        float alpha = 0.0f;
        // A duration of 0 or less skips the loop and jumps straight to full alpha;
        // elapsed/duration can pass 1 on the last step, so exact final values are written after
        // the loop.
        while (elapsed < duration){
            elapsed += Time.deltaTime;
            alpha = Lerp.EaseInOut(0f, 1f, elapsed / duration, 0f, 1f);
            backdrop.renderer.material.SetFloat("_Alpha", alpha);
            if (showArrow)
                triangle.renderer.material.SetFloat("_Alpha", alpha);
            overlay.renderer.material.SetFloat("_Albedo", alpha * overlayMultiplier);
            yield return null;
        }
        alpha = 1f;
        backdrop.renderer.material.SetFloat("_Alpha", alpha);
        if (showArrow)
            triangle.renderer.material.SetFloat("_Alpha", alpha);
        overlay.renderer.material.SetFloat("_Albedo", alpha * overlayMultiplier);
        yield return null;
    }
 
    public IEnumerator AnimateFadeOut(float duration){
        float elapsed = 0.0f;
        float alpha = 1.0f;
        while (elapsed < duration){
            elapsed += Time.deltaTime;
            alpha = Lerp.EaseInOut(1f, 0f, elapsed / duration, 0f, 1f);
            backdrop.renderer.material.SetFloat("_Alpha", alpha);
            if (showArrow)
                triangle.renderer.material.SetFloat("_Alpha", alpha);
            overlay.renderer.material.SetFloat("_Albedo", alpha * overlayMultiplier);
            yield return null;
        }
        alpha = 0f;
        backdrop.renderer.material.SetFloat("_Alpha", alpha);
        triangle.renderer.material.SetFloat("_Alpha", alpha);
        overlay.renderer.material.SetFloat("_Albedo", alpha * overlayMultiplier);
        yield return null;
        Hide();
    }
}
