/*
 * Stages the bar scene's character blocking. Start subscribes handlers to named EventManager
 * events and debug keys, and each handler sends characters to inspector-set Transforms through
 * CharacterManager.MoveTo, often staggered with coroutines or TimeUtils.Delay. PartySits and
 * PartyStands form a pair: sitting blends the "Stage" camera in and sets Actor.suppressAll, and
 * standing reverses both. The stage walk ends by setting a game variable and triggering
 * "set-all-actors-dirty". The banter ending starts the song and, six seconds later, raises the
 * ceiling through BarCeiling.main.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BarBlocking : MonoBehaviour
{
	/// <summary>
	/// Only the first instance to wake claims this, and later instances leave it unchanged; other
	/// scripts, such as the song test, reach the scene through it.
	/// </summary>
	public static BarBlocking main;

	public CharacterManager conway;
	public CharacterManager shannon;
	public CharacterManager junebug;
	public CharacterManager johnny;
	public CharacterManager ezra;

	public Transform junebugStagePosition;
	public Transform johnnyStagePosition;

	public Transform shannonGogglesPosition;
	public Transform shannonBarPosition;

	public Transform ezraPerformancePosition;
	public Transform ezraJukeboxPosition;

	public Transform junebugAfterSetPosition;
	public Transform johnnyAfterSetPosition;

	public Transform junebugInitialHarryConversationPosition;
	public Transform johnnyInitialHarryConversationPosition;

	public TextAsset stageBanterConversation;

	/// <summary>
	/// Makes OnBandMovesToBarAfterSet run its walk once. Nothing here resets it, so later
	/// "band-approaches-bar-after-set" triggers are ignored.
	/// </summary>
	private bool bandApproachedBarAfterSet;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}

	private void Start()
	{
		EventManager.AddEventListener("shannon-walks-to-bar", delegate()
		{
			ShannonWalksToBar();
		});
		EventManager.AddEventListener("shannon-walks-to-goggles", delegate()
		{
			ShannonWalksToGoggles();
		});
		EventManager.AddEventListener("band-moves-to-stage", delegate()
		{
			StartCoroutine(PerformersWalkToStageRoutine());
		});
		EventManager.AddEventListener("party-sits", delegate()
		{
			PartySits();
		});
		EventManager.AddEventListener("end-stage-banter", delegate()
		{
			StartCoroutine(EndStageBanter());
		});
		EventManager.AddEventListener("band-approaches-bar-first-meeting", delegate()
		{
			OnBandMovesToBarInitial();
		});
		EventManager.AddEventListener("band-approaches-bar-after-set", delegate()
		{
			OnBandMovesToBarAfterSet();
		});

		// The debug keys reuse the same flows. X and N fire the events, while C and V call
		// PartySits and PartyStands directly, so C always starts the banter conversation.
		DebugManager.main.AddKey(KeyCode.X, delegate()
		{
			EventManager.TriggerEvent("band-moves-to-stage");
		});
		DebugManager.main.AddKey(KeyCode.C, delegate()
		{
			PartySits();
		});
		DebugManager.main.AddKey(KeyCode.V, delegate()
		{
			PartyStands();
		});
		DebugManager.main.AddKey(KeyCode.N, delegate()
		{
			EventManager.TriggerEvent("band-approaches-bar-first-meeting");
		});
	}

	public void Update()
	{
		Debug();
	}

	public void JunebugAndJohnnyWalkToStage()
	{
		StartCoroutine(PerformersWalkToStageRoutine());
	}

	public void ShannonWalksToGoggles()
	{
		shannon.MoveTo(shannonGogglesPosition);
	}

	public void ShannonWalksToBar()
	{
		shannon.MoveTo(shannonBarPosition);
	}

	public IEnumerator PerformersWalkToStageRoutine()
	{
		junebug.MoveTo(junebugStagePosition);

		// Junebug leaves at 0 s and Johnny at 2 s. The state flag is set at 6 s, after both have
		// had time to walk.
		yield return new WaitForSeconds(2);

		johnny.MoveTo(johnnyStagePosition);

		yield return new WaitForSeconds(4);

		GameStateManager.main.SetGameVar("lower-depths-ready-for-performance", "true", true);
		// Game state changes first, so actors that are marked dirty afterwards see the new
		// variable.
		EventManager.TriggerEvent("set-all-actors-dirty");
	}

	public void HideJunebugJohnny()
	{
		// The agents are switched off before the characters are dropped to y = -100.
		// ShowJunebugJohnny turns them back on and places both at y = 0, whatever height they had
		// before.
		junebug.agent.enabled = false;
		johnny.agent.enabled = false;

		Vector3 p;

		p = junebug.transform.position;
		p.y = -100.0f;
		junebug.transform.position = p;

		p = johnny.transform.position;
		p.y = -100.0f;
		johnny.transform.position = p;
	}

	public void ShowJunebugJohnny()
	{
		junebug.agent.enabled = true;
		johnny.agent.enabled = true;

		Vector3 p;

		p = junebug.transform.position;
		p.y = 0;
		junebug.transform.position = p;

		p = johnny.transform.position;
		p.y = 0;
		johnny.transform.position = p;
	}

	/// <summary>
	/// Passing false seats the party with no banter and no cursor change; BarJunebugSongTest uses
	/// it this way.
	/// </summary>
	public void PartySits(bool startConversation = true)
	{
		// Timeline from the call: Conway sits at 0 s, Shannon at 2 s, Ezra walks to the
		// performance spot at 4 s, and the conversation loads at 6 s.
		conway.GetComponent<BarCharacter>().SitDown();
		StartCoroutine(TimeUtils.Delay(delegate()
		{
			ezra.MoveTo(ezraPerformancePosition);
		}, 4));
		StartCoroutine(TimeUtils.Delay(delegate()
		{
			shannon.GetComponent<BarCharacter>().SitDown();
		}, 2));

		CameraRig.main.Blend("Stage", 1);
		// Stays true until PartyStands clears it.
		Actor.suppressAll = true;

		if (startConversation)
		{
			// The cursor stays off for the 6-second wait and comes back on once the conversation
			// has started.
			EventManager.TriggerEvent("disable-cursor");

			StartCoroutine(TimeUtils.Delay(delegate()
			{
				DialogManager.LoadAndStartConversation(stageBanterConversation, new Vector3(0.5f, 0.4f, 0), 0, true, false);
				EventManager.TriggerEvent("enable-cursor");
			}, 6));
		}
	}

	public void PartyStands()
	{
		StartCoroutine(TimeUtils.Delay(delegate()
		{
			ezra.MoveTo(ezraJukeboxPosition);
		}, 3));
		conway.GetComponent<BarCharacter>().StandUp();
		shannon.GetComponent<BarCharacter>().StandUp();

		CameraRig.main.Blend("Stage", 0);
		Actor.suppressAll = false;
	}

	private void OnBandMovesToBarInitial()
	{
		junebug.MoveTo(junebugInitialHarryConversationPosition);
		johnny.MoveTo(johnnyInitialHarryConversationPosition);
	}

	private void OnBandMovesToBarAfterSet()
	{
		if (!bandApproachedBarAfterSet)
		{
			bandApproachedBarAfterSet = true;
			junebug.MoveTo(junebugAfterSetPosition);
			johnny.MoveTo(johnnyAfterSetPosition);
		}
	}

	public void Debug()
	{

	}

	private IEnumerator EndStageBanter()
	{
		// The cursor is disabled here and not re-enabled in this routine.
		EventManager.TriggerEvent("disable-cursor");

		JunebugMusicController.main.StartSong();

		yield return new WaitForSeconds(6);

		BarCeiling.main.Elevate();
	}
}
