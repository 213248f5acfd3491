using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on a camera and covers its picture with black: alpha 0 shows the picture, 1 hides it.
/// FadeIn and FadeOut are coroutines for the caller to start; they move alpha over the given
/// seconds of game time and end when it arrives. A newer fade takes over from an older one, and
/// setting alpha outright (a cut) is also fine.
/// </summary>
public class CameraFader : MonoBehaviour
{
	public float alpha = 0.0f;

	protected int fadeCount = 0;

	/// <summary>
	/// From black to the picture: alpha goes from 1 to 0.
	/// </summary>
	public IEnumerator FadeIn(float duration)
	{
		return Fade(1.0f, 0.0f, duration);
	}

	/// <summary>
	/// From wherever alpha is to black.
	/// </summary>
	public IEnumerator FadeOut(float duration)
	{
		return Fade(-1.0f, 1.0f, duration);
	}

	/// <summary>
	/// A from below 0 means the alpha the fade finds when it starts.
	/// </summary>
	protected IEnumerator Fade(float from, float to, float duration)
	{
		fadeCount++;
		int fade = fadeCount;

		if (from < 0)
		{
			from = alpha;
		}

		float time = 0.0f;
		alpha = from;

		while (time < duration)
		{
			yield return null;

			if (fade != fadeCount)
			{
				yield break;
			}

			time += Time.deltaTime;
			alpha = Mathf.Lerp(from, to, time / duration);
		}

		alpha = to;
	}

	/// <summary>
	/// Draws the cover over the whole view after the camera has drawn, while alpha is above 0.
	/// </summary>
	public void OnPostRender()
	{
		if (alpha <= 0)
		{
			return;
		}

		GL.PushMatrix();
		GL.LoadOrtho();
		GL.Begin(GL.TRIANGLES);
		GL.Color(new Color(0.0f, 0.0f, 0.0f, Mathf.Clamp01(alpha)));

		GL.Vertex3(0, 0, 0);
		GL.Vertex3(0, 1, 0);
		GL.Vertex3(1, 1, 0);

		GL.Vertex3(0, 0, 0);
		GL.Vertex3(1, 1, 0);
		GL.Vertex3(1, 0, 0);

		GL.End();
		GL.PopMatrix();
	}
}
