using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A character who drinks in the lower depths. Each one registers under its name (the names the
/// conversations use in their swigs lists), and LowerDepthsRiftSwig.Swig(name) has that character
/// take a swig: the swig clip blends in over the character's other poses, plays once and blends
/// out again. An unknown name is logged.
/// </summary>
public class LowerDepthsRiftSwig : MonoBehaviour
{
	/// <summary>
	/// The name this character is called by in a conversation's swigs; the object's name when empty.
	/// </summary>
	public string characterName;

	/// <summary>
	/// The Animation state of the swig.
	/// </summary>
	public string swigAnimation;

	protected static Dictionary<string, LowerDepthsRiftSwig> drinkers = new Dictionary<string, LowerDepthsRiftSwig>();

	protected bool swigging;

	public void Awake()
	{
		if (string.IsNullOrEmpty(characterName))
		{
			characterName = name;
		}
		drinkers[characterName] = this;
	}

	public void OnDestroy()
	{
		LowerDepthsRiftSwig registered;
		if (drinkers.TryGetValue(characterName, out registered) && registered == this)
		{
			drinkers.Remove(characterName);
		}
	}

	public static void Swig(string name)
	{
		LowerDepthsRiftSwig drinker;
		// Names come from a comma list, so stray spaces around them are ignored.
		if (name == null || !drinkers.TryGetValue(name.Trim(), out drinker) || drinker == null)
		{
			Debug.Log("LowerDepthsRiftSwig: nobody to swig named '" + name + "'");
			return;
		}

		drinker.TakeSwig();
	}

	protected void TakeSwig()
	{
		// A swig under way is finished first; a second one at the same time is dropped.
		if (swigging)
		{
			return;
		}
		if (animation == null || string.IsNullOrEmpty(swigAnimation) || animation[swigAnimation] == null)
		{
			Debug.Log("LowerDepthsRiftSwig: " + characterName + " has no swig animation");
			return;
		}

		StartCoroutine(SwigCoroutine());
	}

	protected IEnumerator SwigCoroutine()
	{
		swigging = true;

		AnimationState state = animation[swigAnimation];
		// Above the idle and walking layers, so the drink covers whatever the body is doing.
		state.layer = 20;
		state.normalizedTime = 0.0f;
		state.weight = 0.0f;
		state.enabled = true;
		animation.Blend(swigAnimation, 1.0f, 0.25f);

		yield return new WaitForSeconds(Mathf.Max(state.length - 0.25f, 0.0f));

		animation.Blend(swigAnimation, 0.0f, 0.25f);
		yield return new WaitForSeconds(0.25f);
		state.enabled = false;

		swigging = false;
	}
}
