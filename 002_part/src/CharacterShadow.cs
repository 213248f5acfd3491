using UnityEngine;

/// <summary>
/// A character's blob shadow that fades in and out. FadeIn and FadeOut only set where the fade is
/// heading, so they can be called every frame; the shadow's alpha moves there at fadeSpeed per
/// second and is written to the material's _Alpha. The shadow is drawn by this object's renderer,
/// or by its projector when it has no renderer, and is switched off while fully faded out.
/// </summary>
public class CharacterShadow : MonoBehaviour
{
	/// <summary>
	/// Alpha change per second; 1 fades fully in or out in one second.
	/// </summary>
	public float fadeSpeed = 1.0f;

	protected float alpha = 1.0f;
	protected float targetAlpha = 1.0f;
	protected float appliedAlpha = -1.0f;
	protected Projector projector;

	public void Start()
	{
		projector = GetComponent<Projector>();
		Apply();
	}

	public void FadeIn()
	{
		targetAlpha = 1.0f;
	}

	public void FadeOut()
	{
		targetAlpha = 0.0f;
	}

	public void Update()
	{
		alpha = Mathf.MoveTowards(alpha, targetAlpha, Time.deltaTime * fadeSpeed);
		Apply();
	}

	protected void Apply()
	{
		// Written only when it changes, so a resting shadow costs nothing.
		if (alpha == appliedAlpha)
		{
			return;
		}
		appliedAlpha = alpha;

		if (renderer != null)
		{
			renderer.enabled = alpha > 0.0f;
			renderer.material.SetFloat("_Alpha", alpha);
		}
		else if (projector != null)
		{
			projector.enabled = alpha > 0.0f;
			if (projector.material != null)
			{
				projector.material.SetFloat("_Alpha", alpha);
			}
		}
	}
}
