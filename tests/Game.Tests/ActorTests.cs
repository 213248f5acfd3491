/*
 * Plays the game's actor features as a player would in the headless engine. Each test builds a
 * level, ground and a player with its marker, attaches actions to an inactive actor, then
 * activates it and advances simulated time before asserting on menus, positions, camera, fader and
 * sounds. World clicks go through ClickAt, while menu icons and dialog options are clicked by name
 * through Commands.Click. Each assertion reads the state a fixed time after the step before it, so
 * the order of the waits matters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Actor action menus, point and click walking, companions, sound fades,
/// camera blends and fades, played from the player's side: a click through the game's Cursor.</summary>
public class ActorTests : GameTest
{
	/// <summary>
	/// Unity's built-in Ignore Raycast layer; the player, marker and attendant go on it so a click
	/// reaches the ground behind them.
	/// </summary>
	const int IgnoreRaycast = 2;

	/// <summary>Walkable ground under the camera's view, clickable through its MarkerTrigger.</summary>
	static GameObject Ground()
	{
		var ground = Scenes.Make("Ground");
		var box = ground.AddComponent<BoxCollider>();
		// Size 40 by 1 by 40 with its center at y -0.5 spans y from -1 to 0, so the top face lies
		// at y 0 and x and z run from -20 to 20.
		box.size = new Vector3(40, 1, 40);
		box.center = new Vector3(0, -0.5f, 0);
		ground.AddComponent<MarkerTrigger>();
		ground.SetActive(true);
		return ground;
	}

	/// <summary>The player (tagged Player, walking on its NavMeshAgent) and the Marker that it follows.</summary>
	static CharacterManager Player(Vector3 at)
	{
		var player = Scenes.Make("Player");
		player.tag = "Player";
		player.layer = IgnoreRaycast;
		player.transform.position = at;
		player.AddComponent<SphereCollider>().radius = 0.3f;
		var agent = player.AddComponent<NavMeshAgent>();
		var manager = player.AddComponent<CharacterManager>();

		var marker = Scenes.Make("Marker");
		marker.tag = "Marker";
		marker.layer = IgnoreRaycast;
		marker.transform.position = at;
		var stake = marker.AddComponent<SphereCollider>();
		stake.isTrigger = true;
		stake.radius = 0.2f;
		Scenes.Anim(marker, 1f, "Marker", "MarkerHit");
		marker.AddComponent<AudioSource>();
		Scenes.Make("StakeHalo", marker);
		Prefabs.Blank("Ring", marker);
		// The marker is followed by the player's agent, so the player walks wherever a click drops
		// the marker, as the ground-click test checks.
		marker.AddComponent<Marker>().follower = agent;

		player.SetActive(true);
		marker.SetActive(true);
		return manager;
	}

	/// <summary>An actor at the origin, inactive for its actions to be added, with a trigger area out of
	/// the cursor's way.</summary>
	static Actor Attendant()
	{
		var go = Scenes.Make("Attendant");
		go.layer = IgnoreRaycast;
		var area = go.AddComponent<BoxCollider>();
		area.isTrigger = true;
		area.size = new Vector3(3, 2, 3);
		var actor = go.AddComponent<Actor>();
		actor.labels = new List<ActorLabel> { new ActorLabel { condition = "", text = "Attendant" } };
		// Its menu's box stands nearer the camera than the ground's face, in whose plane the attendant stands.
		actor.modalDepthBias = -1f;
		return actor;
	}

	static T Action<T>(Actor actor, string name, string condition = "") where T : ActorAction
	{
		var action = actor.gameObject.AddComponent<T>();
		action.action = name;
		action.condition = condition;
		return action;
	}

	/// <summary>Moves the cursor over a viewport point and presses the button there for a few frames,
	/// as a player's click lasts.</summary>
	static void ClickAt(Vector3 viewport)
	{
		// The InputManager takes no new click within 0.25 s of the last one.
		Wait(0.3f);
		// Aims, lets two frames pass, holds the button for four frames, then runs three more so
		// the click is handled before the caller's next step.
		Commands.AimCursor(viewport);
		EngineHost.RunFrames(2);
		for (int i = 0; i < 4; i++)
		{
			EngineHost.PressMouseButton(0);
			EngineHost.RunFrames(1);
		}
		EngineHost.RunFrames(3);
	}

	[Fact]
	public void ThePlayerWalksIntoAnActorsTriggerAndChoosesAnActionThroughItsModal()
	{
		Level();
		Ground();
		Player(new Vector3(0, 0, 5));
		var actor = Attendant();
		Action<EventAction>(actor, "Talk").eventName = "rang-bell";
		Action<EventAction>(actor, "Grab", "reset-circuit-breaker");
		actor.gameObject.SetActive(true);
		var heard = Heard("rang-bell");
		Wait(0.5f);
		Assert.False(actor.modal.visible);

		// The player starts at z 5, outside the attendant's trigger, which spans -1.5 to 1.5 in x
		// and z; the click at (0, 0, 1) drops the marker inside it, so the player walks in and the
		// modal opens.
		ClickAt(Camera.main.WorldToViewportPoint(new Vector3(0, 0, 1)));
		Wait(2f);
		Assert.True(actor.modal.visible);
		// Grab was added with a condition and only Talk is shown, so that condition keeps Grab off
		// the menu here.
		Assert.Equal(new[] { "Talk" }, actor.modal.icons.ConvertAll(o => o.name));
		Commands.Click("Talk");
		Assert.Same(actor, Actor.current);
		Wait(2.5f);

		Assert.Equal(new[] { "rang-bell" }, heard);
		Assert.Null(Actor.current);
		Assert.True(actor.modal.visible);
	}

	[Fact]
	public void AnActionThatTriggersOnceLeavesTheModal()
	{
		Level();
		Ground();
		Player(new Vector3(0, 0, 0.5f));
		var actor = Attendant();
		var ring = Action<EventAction>(actor, "Grab");
		ring.eventName = "took-key";
		ring.triggerOnce = true;
		actor.gameObject.SetActive(true);
		Wait(0.5f);

		Commands.Click("Grab");
		Wait(2.5f);

		// A triggerOnce action leaves the menu after use, and with no icons left the modal stays
		// hidden.
		Assert.Empty(actor.modal.icons);
		Assert.False(actor.modal.visible);
	}

	[Fact]
	public void AClickOnGroundWalksThePlayerToTheDroppedMarker()
	{
		Level();
		Ground();
		var player = Player(Vector3.zero);
		Vector3 spot = new Vector3(3, 0, 2);

		ClickAt(Camera.main.WorldToViewportPoint(spot));
		// The marker moves to the clicked point at once; the player needs the 3 s wait to walk the
		// 3.6 units there.
		Assert.True(Vector3.Distance(Marker.main.transform.position, spot) < 0.1f);
		Wait(3f);

		Assert.True(Vector3.Distance(player.transform.position, spot) < 0.1f);
	}

	[Fact]
	public void ACompanionFollowsThePlayerAcrossTheGround()
	{
		Level();
		Ground();
		var player = Player(Vector3.zero);
		var companion = Scenes.Make("Dog");
		companion.transform.position = new Vector3(-1, 0, 0);
		companion.AddComponent<NavMeshAgent>();
		companion.AddComponent<CharacterManager>();
		companion.AddComponent<CharacterFollower>();
		companion.AddComponent<CharacterCompanion>().target = player;
		companion.SetActive(true);

		// The click point lies about 7.2 units from the origin; after 6 s the companion, starting
		// at x -1, must be within 3 units of the player and past x 3.
		ClickAt(Camera.main.WorldToViewportPoint(new Vector3(6, 0, 4)));
		Wait(6f);

		float apart = Vector3.Distance(companion.transform.position, player.transform.position);
		Assert.True(apart < 3f, "companion " + apart + " away");
		Assert.True(companion.transform.position.x > 3f);
	}

	[Fact]
	public void ATalkActionStartsItsConversationAndTheActorReleasesAtItsEnd()
	{
		Level();
		Ground();
		Player(new Vector3(0, 0, 0.5f));
		var actor = Attendant();
		Action<DialogAction>(actor, "Talk").conversation = new TextAsset(
			"<conversation><scene name=\"intro\"><line speaker=\"Clerk\" pause=\"false\">Evening.</line>" +
			"<option goto=\"end\">Leave</option></scene></conversation>");
		actor.gameObject.SetActive(true);
		Wait(0.5f);

		Commands.Click("Talk");
		Wait(5f);
		Assert.True(DialogManager.main.dialogRunning);
		Commands.Click("Leave");
		Wait(1f);
		Commands.Click(DialogManager.DEFAULT_END_BUTTON_TEXT);
		Wait(3f);

		Assert.False(DialogManager.main.dialogRunning);
		Assert.Null(Actor.current);
		Assert.True(actor.modal.visible);
	}

	[Fact]
	public void ATravelActionFadesTheCameraOutBeforeTheTitleSceneLoads()
	{
		Level();
		Ground();
		Player(new Vector3(0, 0, 0.5f));
		var actor = Attendant();
		Action<TravelToSceneAction>(actor, "Travel").destinationSceneName = "MarquezFarm";
		actor.gameObject.SetActive(true);
		Wait(0.5f);
		var fader = Camera.main.GetComponent<CameraFader>();

		Commands.Click("Travel");
		Wait(2f);
		// Two seconds after the click the fade is partway, between 0.2 and 0.8 alpha, and the
		// level has not changed yet; 1.2 s later the title scene is loaded.
		Assert.InRange(fader.alpha, 0.2f, 0.8f);
		Assert.NotEqual("TitleScene", EngineHost.loadedLevel);
		Wait(1.2f);

		Assert.Equal("TitleScene", EngineHost.loadedLevel);
		Assert.Contains("\"MarquezFarm\"", SaveFileText());
	}

	[Fact]
	public void AnActionsCameraControlBlendsTheCameraInOverTheBlendTimeAndBackOnRelease()
	{
		Level();
		Ground();
		Player(new Vector3(0, 0, 0.5f));
		var rig = Add<CameraRig>("_CameraRig");
		var view = Add<CameraControl>("CounterView", rig.gameObject);
		view.transform.position = new Vector3(2, 3, -4);
		view.transform.LookAt(Vector3.zero);
		view.fieldOfView = 40;
		rig.gameObject.SetActive(true);
		view.gameObject.SetActive(true);
		var actor = Attendant();
		var look = Action<EventAction>(actor, "Look");
		look.eventName = "looked";
		look.cameraControl = view;
		// With cameraAsync off, the event fires only once the camera blend is done, which the
		// timing check below measures.
		look.cameraAsync = false;
		actor.gameObject.SetActive(true);
		Transform cam = Camera.main.transform;
		float lookedAt = -1f;
		Vector3 seen = Vector3.zero;
		float fieldOfView = 0f;
		EventManager.AddEventListener("looked", () => { lookedAt = Time.time; seen = cam.position; fieldOfView = Camera.main.fieldOfView; });
		Wait(0.5f);
		Vector3 rest = cam.position;

		Commands.Click("Look");
		float locked = Time.time;
		Wait(0.5f);
		// Half a second in, the camera must be at least 1 unit closer to the view than at rest and
		// still at least 1 unit away from it.
		Assert.InRange(Vector3.Distance(cam.position, view.transform.position), 1f, Vector3.Distance(rest, view.transform.position) - 1f);
		Wait(1f);
		// The event fires within 0.1 s of the rig's blend time after the click, with the camera on
		// the view at 40 degrees.
		Assert.InRange(lookedAt - locked, rig.blendTime - 0.1f, rig.blendTime + 0.1f);
		Assert.True(Vector3.Distance(seen, view.transform.position) < 0.01f);
		Assert.Equal(40f, fieldOfView, 2);
		Wait(1.5f);

		Assert.Null(Actor.current);
		Assert.True(Vector3.Distance(cam.position, rest) < 0.01f);
	}

	[Fact]
	public void AConversationsAudioFadeBringsAClipToItsTargetOverItsTime()
	{
		Level();
		AudioEventManager.main.clips.Add(new AudioClip("rain", 30f));
		DialogManager.LoadAndStartConversation(new TextAsset(
			"<conversation><scene name=\"intro\"><audioFade clip=\"rain\" direction=\"to\" target=\"0.8\" time=\"2\"/>" +
			"<line pause=\"false\">It rains.</line><option goto=\"end\">Leave</option></scene></conversation>"),
			new Vector3(0.5f, 0.5f, 0), 0, true);
		var rain = AudioEventManager.main.GetClip("rain");
		while (rain.volume == 0f) EngineHost.RunFrames(1);

		Wait(0.8f);
		// 0.8 s into the 2 s fade, the volume has risen partway and not yet reached the 0.8
		// target.
		Assert.InRange(rain.volume, 0.35f, 0.5f);
		Wait(0.8f);

		Assert.Equal(0.8f, rain.volume, 3);
		var source = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(a => a.clip && a.clip.name == "rain");
		Assert.Equal(0.8f, source.volume, 3);
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void ASceneSoundTaggedSurfaceFadesOutWhenThePlayerGoesDown()
	{
		Level();
		var sounds = Add<GasStationSounds>("_Sounds");
		sounds.surfaceAmbience = new AudioClip("surface", 20f);
		sounds.gameObject.SetActive(true);
		EngineHost.RunFrames(2);
		var surface = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(a => a.clip && a.clip.name == "surface");
		Assert.Equal(0.05f, surface.volume, 4);

		EventManager.TriggerEvent("enter-gas-station-basement");
		Wait(1f);
		// A second after the event the volume is between 0.02 and 0.03, about half of 0.05; after
		// 2.1 s it is 0 while the source still plays.
		Assert.InRange(surface.volume, 0.02f, 0.03f);
		Wait(1.1f);

		Assert.Equal(0f, surface.volume);
		Assert.True(surface.isPlaying);
	}
}
