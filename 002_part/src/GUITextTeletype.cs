/*
 * Feeds a teletype-style text material with the text's screen position, the size of one character,
 * the noise texture size, displacement, an alpha range and a line offset. Start measures one
 * character by briefly swapping the text for a single '*' and reading its screen rect. It then
 * reads the size of the material's _Noise texture and picks a random seed between zero and that
 * height. UpdateMaterial pushes every value on each LateUpdate and OnGUI call. The line-offset
 * methods only change the stored offset, which reaches the shader on the next push.
 */
using UnityEngine;

public class GUITextTeletype : MonoBehaviour
{
	public static GUITextTeletype main;

    public int lineOffset;

	[HideInInspector]
    public int seed;

    public int displaceX = 2;
    public int displaceY = 5;

    public float alphaMin = 0.5f;
    public float alphaMax = 1f;

    protected Vector2 charSize;
    protected Vector2 noiseSize;

    public void Awake()
    {
		// Only the first instance becomes main; later ones still run but are not reachable through
		// it.
		if (!main)
	        main = this;
	}

    public void Start()
    {
        string text = this.guiText.text;
        this.guiText.text = "*";
        Rect glyphRect = this.guiText.GetScreenRect();
        this.guiText.text = text;

        charSize = new Vector2(glyphRect.width, glyphRect.height);

        var noise = this.guiText.material.GetTexture("_Noise");
        noiseSize.x = noise.width;
        noiseSize.y = noise.height;

        seed = (int)(Random.value * noiseSize.y);
    }

    public void UpdateMaterial()
    {
        var mat = this.guiText.material;

        mat.SetFloat("_TeletypeOffsetX", this.transform.position.x);
        mat.SetFloat("_TeletypeOffsetY", this.transform.position.y);

        mat.SetFloat("_TeletypeDisplaceX", (float)displaceX);
        mat.SetFloat("_TeletypeDisplaceY", (float)displaceY);

        mat.SetFloat("_TeletypeCharWidth", charSize.x);
        mat.SetFloat("_TeletypeCharHeight", charSize.y);

        mat.SetFloat("_TeletypeNoiseWidth", noiseSize.x);
        mat.SetFloat("_TeletypeNoiseHeight", noiseSize.y);

        // The shader row is the seed plus the offset, so a seed of 37 with an offset of 2 sends
        // 39.
        mat.SetFloat("_TeletypeLineOffset", (float)(seed + lineOffset));

        mat.SetFloat("_TeletypeAlphaMin", alphaMin);
        mat.SetFloat("_TeletypeAlphaMax", alphaMax);
    }

    public void OnGUI()
    {
        UpdateMaterial();
    }

    public void LateUpdate()
    {
        UpdateMaterial();
    }

    public void OnLineIncrement()
    {
        lineOffset++;
    }

    public void OnLineDecrement()
    {
        lineOffset--;
    }

    public void SetLineOffset(int offset)
    {
        lineOffset = offset;
    }
}
