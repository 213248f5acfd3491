/*
 * Builds small characters in a fresh level and checks four behaviours: gesture weights over time,
 * footstep sounds driven by clip events, a lantern following its attachment, and a spring
 * constraint and ledge crossings moving a transform. Each test sets public fields before
 * SetActive(true). It then advances simulated time with Wait or EngineHost.RunFrames and reads
 * animation weights, audio clips, transforms and material values back. Near and Weight turn
 * tolerance checks and animation-state lookups into one-line assertions. Walker and LedgeMover
 * prepare a character for the footstep and ledge tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Characters: gestures blend, footsteps play on animation events, ledges, lanterns and springs
/// follow. Companion following is in ActorTests.</summary>
public class CharacterTests : GameTest
{
	/// <summary>
	/// Tolerance applies to the distance between the vectors, not to each axis: (2,1.5,5) against
	/// (2,1.505,5) passes, because the distance is 0.005.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);
	}

	/// <summary>
	/// Scans the Animation's states by name and returns -1 when none matches, so a test can assert
	/// that a state has been removed.
	/// </summary>
	static float Weight(Animation animation, string state)
	{
		foreach (AnimationState s in animation) if (s.name == state) return s.weight;
		return -1f;
	}

	[Fact]
	public void AGestureFadesInAndABlendEasesTheLayerOverToAnother()
	{
		Level();
		var gestures = Add<CharacterGestures>("Gesturer");
		var animation = gestures.gameObject.AddComponent<Animation>();
		// Both gestures loop on 2-second main clips, and their animation states are looked up as
		// the gesture name plus "_Main", e.g. "Lean_Main".
		gestures.gestures = new[] {
			new Gesture { name = "Lean", mainClip = new AnimationClip { length = 2, wrapMode = WrapMode.Loop } },
			new Gesture { name = "Shrug", mainClip = new AnimationClip { length = 2, wrapMode = WrapMode.Loop } },
		};
		gestures.gameObject.SetActive(true);

		gestures.Enter("Lean");
		Wait(0.2f);
		// Partway after 0.2 s and exactly 1 (to three decimals) after 1.2 s, so the fade-in is
		// gradual but finishes within that time.
		Assert.InRange(Weight(animation, "Lean_Main"), 0.01f, 0.99f);
		Wait(1f);
		Assert.Equal(1f, Weight(animation, "Lean_Main"), 3);

		// Shrug must still be under 0.49 after 0.6 s and both gestures must settle at 0.5 after
		// 3.6 s, so the blend eases the weight across rather than switching it.
		gestures.Blend("Shrug", 0.5f, 1);
		Wait(0.6f);
		Assert.InRange(Weight(animation, "Shrug_Main"), 0.01f, 0.49f);
		Wait(3f);
		Assert.Equal(0.5f, Weight(animation, "Shrug_Main"), 2);
		Assert.Equal(0.5f, Weight(animation, "Lean_Main"), 2);

		// After 1.5 s both states are gone (Weight returns -1) and Shrug is back to Inactive, so
		// exiting the layer removes every gesture on it.
		gestures.ExitLayer(0);
		Wait(1.5f);
		Assert.Equal(-1f, Weight(animation, "Lean_Main"));
		Assert.Equal(-1f, Weight(animation, "Shrug_Main"));
		Assert.Equal(GestureState.Inactive, gestures.gesturesByName["Shrug"].state);
	}

	/// <summary>A walker whose looping walk clip calls OnFootstep at each footfall, as the clip asset would.</summary>
	static CharacterFootsteps Walker(string name)
	{
		var go = Scenes.Make(name);
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<BoxCollider>();
		var animation = go.AddComponent<Animation>();
		foreach (var clip in new[] { "Idle", "Walk", "Run" })
			animation.AddClip(new AnimationClip { name = clip, length = 1f, wrapMode = WrapMode.Loop }, name + clip);
		// Two footfalls per 1-second loop, at 0.25 s and 0.75 s. The string parameter tells
		// OnFootstep whether the event came from the walk or the run clip.
		foreach (var foot in new[] { 0.25f, 0.75f }) {
			animation[name + "Walk"].clip.AddEvent(new AnimationEvent { functionName = "OnFootstep", time = foot, stringParameter = "Walk" });
			animation[name + "Run"].clip.AddEvent(new AnimationEvent { functionName = "OnFootstep", time = foot, stringParameter = "Run" });
		}
		go.AddComponent<CharacterPlatformMovement>().mobility = 0.3f;
		go.AddComponent<AudioSource>();
		var footsteps = go.AddComponent<CharacterFootsteps>();
		// "tile" holds two clips and "gravel" one; the footstep test expects a tile clip on open
		// ground and the gravel clip inside the switch area.
		footsteps.footstepCollections = new List<CharacterFootstepCollection> {
			new CharacterFootstepCollection { name = "tile", sounds = new[] { new AudioClip("step-tile-1", 0.3f), new AudioClip("step-tile-2", 0.3f) } },
			new CharacterFootstepCollection { name = "gravel", sounds = new[] { new AudioClip("step-gravel", 0.3f) } },
		};
		go.SetActive(true);
		return footsteps;
	}

	[Fact]
	public void AWalkingCharactersClipEventsPlayFootstepsOfTheGroundUnderHim()
	{
		Level();
		var shannon = Walker("Shannon");
		var area = Add<DistilleryFootstepSwitchArea>("GravelPath");
		// A 4-unit trigger box centred at x=8 covers x from 6 to 10, so the destination at x=9
		// lies inside it and x > 6 means the walker has entered it.
		area.transform.position = new Vector3(8, 0, 0);
		area.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		area.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
		area.shannonFootsteps = shannon;
		area.gameObject.SetActive(true);

		Wait(1f);
		// Standing still fires no clip events, so no clip has been assigned yet.
		Assert.Null(shannon.audio.clip);

		shannon.GetComponent<NavMeshAgent>().SetDestination(new Vector3(9, 0, 0));
		Wait(1.2f);
		// Within 1.2 s of walking at least one footfall event has fired on open ground.
		Assert.StartsWith("step-tile", shannon.audio.clip.name);
		Assert.True(shannon.audio.isPlaying);
		Wait(3f);
		Assert.True(shannon.transform.position.x > 6f, "at " + shannon.transform.position);
		Assert.Equal("step-gravel", shannon.audio.clip.name);
	}

	[Fact]
	public void ALanternHangsAtItsAttachmentAndLightsItsLampAndFlare()
	{
		Level();
		var holder = Scenes.Make("Conway");
		holder.SetActive(true);
		var lantern = Add<CharacterLantern>("Lantern");
		lantern.lamp = Prefabs.Blank("Lamp", lantern.gameObject).transform;
		lantern.lampFlare = Prefabs.Blank("LampFlare", lantern.gameObject).transform;
		// The flare sits 0.5 above the lantern, and the light is expected at that same point:
		// (2,1,5) plus (0,0.5,0) gives (2,1.5,5).
		lantern.lampFlare.localPosition = new Vector3(0, 0.5f, 0);
		lantern.lampLines = Prefabs.Blank("LampLines", lantern.gameObject).transform;
		lantern.attachment = holder.transform;
		lantern.range = 3;
		lantern.intensity = 2;
		lantern.color = Color.red;
		lantern.gameObject.SetActive(true);

		holder.transform.position = new Vector3(2, 1, 5);
		Wait(0.5f);

		var light = lantern.lampLight;
		Assert.Equal(new Vector3(2, 1, 5), lantern.transform.position);
		Near(new Vector3(2, 1.5f, 5), light.transform.position);
		Assert.Equal(3f, light.range);
		Assert.Equal(Color.red, light.color);
		// The light's intensity is allowed within 10% of the configured 2. The lamp's _Emit must
		// be half of it and the flare's _Albedo equal to it.
		Assert.InRange(light.intensity, 1.8f, 2.2f);
		Assert.Equal(light.intensity * 0.5f, lantern.lamp.renderer.material.GetFloat("_Emit"), 4);
		Assert.Equal(light.intensity, lantern.lampFlare.renderer.material.GetFloat("_Albedo"), 4);
		Near(new Vector3(3, 3, 3), lantern.lampFlare.localScale);
		// The flare must face along the direction from the main camera to the light.
		Near((light.transform.position - Camera.main.transform.position).normalized, lantern.lampFlare.forward);
	}

	[Fact]
	public void AHookeConstraintSpringsToItsTargetsPositionAndFacing()
	{
		Level();
		var target = Scenes.Make("Truck").transform;
		target.gameObject.SetActive(true);
		target.position = new Vector3(4, 0, 0);
		// Turned 90° about Y, so the target's forward is +X; the trailer starts at the origin.
		target.rotation = Quaternion.Euler(0, 90, 0);
		var hooke = Add<HookeConstraint>("Trailer");
		hooke.target = target;
		hooke.constrainPosition = hooke.constrainForward = true;
		hooke.positionSpring = hooke.forwardSpring = new Vector3(0.1f, 0.1f, 0.1f);
		hooke.positionDamping = hooke.forwardDamping = new Vector3(0.8f, 0.8f, 0.8f);
		hooke.gameObject.SetActive(true);

		EngineHost.RunFrames(5);
		float early = hooke.transform.position.x;
		// Five frames in, the trailer is strictly between its start and the target, so the spring
		// moves it over several frames instead of snapping it there.
		Assert.InRange(early, 0.01f, 3.9f);
		Wait(5f);
		Near(target.position, hooke.transform.position);
		Near(target.forward, hooke.transform.forward);
	}

	/// <summary>The stand-in's agent never stands on an off-mesh link, so this hands the ledge mover the
	/// link crossing that its inactive state would take from the agent: top and bottom, drop or jump.</summary>
	class LedgeMover : CharacterLedgeMovement
	{
		/// <summary>
		/// Sets the fields the ledge movement works from and puts it in its pre-drop or pre-jump
		/// state, as its own inactive state would when the agent reaches a link.
		/// </summary>
		public void Cross(Vector3 top, Vector3 bottom, bool drop)
		{
			startPosition = top;
			endPosition = bottom;
			Vector3 dir = bottom - top;
			// Zeroing y keeps the facing level; without it LookRotation would tilt the character
			// toward the 5-unit drop.
			dir.y = 0;
			startRotation = transform.rotation;
			// A drop faces from the top toward the bottom; a jump faces the opposite way, back
			// toward the top.
			endRotation = Quaternion.LookRotation(drop ? dir.normalized : -dir.normalized);
			// The agent stops writing the transform so the ledge movement can move it. The test
			// expects both flags to be true again once the crossing ends.
			agent.updatePosition = agent.updateRotation = false;
			(drop ? dropState : jumpState).enabled = true;
			state = drop ? State.PreDrop : State.PreJump;
		}
	}

	[Fact]
	public void ALedgeDropLandsAtTheBottomAndAJumpClimbsToTheTopThenTheAgentDrivesAgain()
	{
		Level();
		var go = Scenes.Make("Conway");
		// Starts half a unit from the link's top at (0,5,0).
		go.transform.position = new Vector3(-0.5f, 5, 0);
		var agent = go.AddComponent<NavMeshAgent>();
		var animation = go.AddComponent<Animation>();
		// Ledge clips last 4 s and walk and run clips 1 s; all are registered with a "Conway"
		// prefix.
		foreach (var clip in new[] { "Walk", "Run", "LedgeDrop", "LedgeLand", "LedgeJump", "LedgeClimb" })
			animation.AddClip(new AnimationClip { name = clip, length = clip.StartsWith("Ledge") ? 4f : 1f }, "Conway" + clip);
		var ledge = go.AddComponent<LedgeMover>();
		go.SetActive(true);
		EngineHost.RunFrames(1);
		Vector3 top = new Vector3(0, 5, 0), bottom = new Vector3(2, 0, 0);

		ledge.Cross(top, bottom, true);
		Wait(0.5f);
		Assert.False(agent.updatePosition);
		Wait(2.5f);
		// Within 3 s the drop ends at the bottom, has switched to LedgeLand and has handed the
		// transform back to the agent.
		Near(bottom, go.transform.position);
		Assert.True(animation["ConwayLedgeLand"].enabled);
		Assert.True(agent.updatePosition);

		ledge.Cross(top, bottom, false);
		Wait(0.6f);
		Assert.False(agent.updatePosition);
		Wait(2.5f);
		// The jump reverses the crossing: it ends at the top with LedgeClimb enabled, and both
		// agent flags are restored.
		Near(top, go.transform.position);
		Assert.True(animation["ConwayLedgeClimb"].enabled);
		Assert.True(agent.updatePosition && agent.updateRotation);
	}
}
