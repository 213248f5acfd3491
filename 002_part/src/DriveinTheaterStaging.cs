/*
 * Stages the drive-in scene. After a one-frame delay it starts two timers: one keeps the cursor
 * disabled for 45 seconds before the first conversation, the other fades in the film sound after
 * 15 seconds. At the end of each conversation a stay condition is checked. Staying starts the next
 * conversation after 5 seconds; otherwise the overworld loads after 2 seconds, and the third
 * conversation always returns after 4. The end-movie event has DriveinTheaterFilm.EndFilm show the
 * final scene and fades the sound out.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

public class DriveinTheaterStaging : MonoBehaviour
{
    public TextAsset conversation;
	public TextAsset conversationTwo;
	public TextAsset conversationThree;

    /// <summary>
    /// Passed to each conversation along with dialogLines.
    /// </summary>
    public Vector3 dialogPosition = new Vector3(0.5f, 0.75f, 0f);
    public int dialogLines = 8;

    private void Start()
    {
        StartCoroutine(TimeUtils.DelayOneFrame(()=>
            {
                StartCoroutine(SetupScene());
                StartCoroutine(SetupSound());
            }));
        Cursor.main.EnterScreenSpace();
		EventManager.AddEventListener ("end-theater-conversation", OnEndTheaterConversation);
		EventManager.AddEventListener ("end-theater-conversation-two", OnEndTheaterConversationTwo);
		EventManager.AddEventListener ("end-theater-conversation-three", OnEndTheaterConversationThree);
		EventManager.AddEventListener ("end-movie", OnEndMovie);
    }
    
    private IEnumerator SetupScene()
    {
        // Records the theater as the overworld location before anything else happens.
        GameStateManager.main.SetGameVar("overworld-location", "Theater", true);
        EventManager.TriggerEvent("disable-cursor");
        yield return new WaitForSeconds(45f);
        EventManager.TriggerEvent("enable-cursor");
        DialogManager.LoadAndStartConversation(conversation, dialogPosition, dialogLines);
    }

    private IEnumerator SetupSound()
    {
        yield return new WaitForSeconds(15f);
        // Both timers count from the same deferred start, so the sound starts fading in 30 seconds
        // before the first conversation.
        AudioEventManager.main.FadeIn("film-sound", 1f / 16f);
    }

    private void OnEndTheaterConversation()
    {
        // The cursor stays off through the 5-second pause or the wait before loading.
        EventManager.TriggerEvent("disable-cursor");
        if (GameStateManager.main.CheckCondition ("overworld-theater-one-stay"))
        {
            StartCoroutine(TimeUtils.Delay(() =>
                {
                    EventManager.TriggerEvent ("enable-cursor");
                    DialogManager.LoadAndStartConversation (conversationTwo, dialogPosition, dialogLines);
                }, 5f));
        }
        else
        {
            StartCoroutine(TimeUtils.Delay(() =>
                {
                    SceneChangeManager.main.LoadOverworld();
                }, 2f));
        }
    }

	private void OnEndTheaterConversationTwo()
	{
		EventManager.TriggerEvent ("disable-cursor");
		if (GameStateManager.main.CheckCondition ("overworld-theater-two-stay"))
		{
			StartCoroutine(TimeUtils.Delay(()=>
				{
						EventManager.TriggerEvent ("enable-cursor");
						DialogManager.LoadAndStartConversation (conversationThree, dialogPosition, dialogLines);
				}, 5f));
		}
		else
		{
			StartCoroutine(TimeUtils.Delay(()=>
				{
					SceneChangeManager.main.LoadOverworld();
				}, 2f));
		}
	}

	private void OnEndTheaterConversationThree()
	{
		EventManager.TriggerEvent ("disable-cursor");
		StartCoroutine(TimeUtils.Delay(()=>
			{
				SceneChangeManager.main.LoadOverworld();
			}, 4f));
	}

	private void OnEndMovie()
	{
		DriveinTheaterFilm.main.EndFilm ();
		AudioEventManager.main.FadeOut ("film-sound", 0.5f, true);
	}
}
