using UnityEngine;
using System.Collections;

// The title scene's controller: SceneChangeManager.TravelToScene leaves the heading, the title and the
// scene to load in GlobalPersistentState and loads this scene, which shows the titles (when showTitles is
// set) and then loads that scene.
public class TitleSceneTitleText : MonoBehaviour
{
	public TextRenderer headingTextRenderer;
	public TextRenderer subHeadingTextRenderer;
	public float pauseLength = 2f;

	void Start()
	{
		headingTextRenderer.alignment = TextAlignment.Center;
		headingTextRenderer.anchor = TextAnchor.MiddleCenter;
		subHeadingTextRenderer.alignment = TextAlignment.Center;
		subHeadingTextRenderer.anchor = TextAnchor.MiddleCenter;
		StartCoroutine(DisplayText());
	}

	IEnumerator DisplayText()
	{
		GlobalPersistentState state = GlobalPersistentState.Get();

		if (state.showTitles)
		{
			yield return new WaitForSeconds(pauseLength / 2f);

			headingTextRenderer.Parse(state.headingText);
			subHeadingTextRenderer.Parse(state.subHeadingText);

			yield return new WaitForSeconds(pauseLength);

			headingTextRenderer.Clear();
			subHeadingTextRenderer.Clear();
		}

		yield return new WaitForSeconds(pauseLength / 2f);

		Application.LoadLevel(state.sceneNameToLoad);
	}
}
