/*
 * Positions the three characters of the distillery scene, decides which one the player controls,
 * and arranges them around whoever is being spoken to. Start subscribes the handlers to
 * EventManager events, then reads GameStateManager progress to warp the party to the matching
 * point. The surface and underground states differ in several ways: which character carries the
 * "Player" tag, who follows whom, which camera actor and blend are active, where the pew sits and
 * which ambient track plays. While tour blocking is on and doolittle is the player, a conversation
 * start computes guide transforms, snaps them onto the NavMesh and walks characters there;
 * conversation end restores the follow chain and runs the matching undo.
 */
using UnityEngine;
using System;

public class DistilleryBlocking : MonoBehaviour {
    public static DistilleryBlocking main;

    public CharacterManager conway;
    public CharacterManager shannon;
    public CharacterManager doolittle;

    /// <summary>
    /// Guide transforms are reused as scratch targets: the Apply methods overwrite their position
    /// and facing, then hand them to MoveTo. Update draws each one's forward ray in the scene view.
    /// </summary>
    public Transform doolittleBlockingGuide;
    public Transform conwayBlockingGuide;
    public Transform shannonBlockingGuide;
    /// <summary>
    /// Set 1.5 units above the skeleton's glitch object as a look target; ApplyCompanionBlocking
    /// also reuses it as a fallback meeting point and overwrites its position.
    /// </summary>
    public Transform skeletonPoi;
    /// <summary>
    /// Placed two units above the midpoint between conway's and shannon's guides during companion
    /// blocking.
    /// </summary>
    public Transform asideDialogHint;

    public Transform altarStand;
    public Transform doolittleInsideStoragePosition;
    public Transform doolittleOutsideStoragePosition;

    /// <summary>
    /// When true, a conversation started while doolittle is the player rearranges the party. Set by
    /// enable-tour-blocking, by visitors-collected, and after leaving personnel storage; cleared
    /// only by disable-tour-blocking.
    /// </summary>
    [HideInInspector]
    public bool tourBlocking = false;
    /// <summary>
    /// Both actor-start-conversation and start-conversation route to OnStartConversation, so this
    /// flag keeps blocking from being applied twice; OnEndConversation resets it.
    /// </summary>
    [HideInInspector]
    public bool tourBlockingApplied = false;

    /// <summary>
    /// Player identity is carried by the Unity tag, so these read whichever character
    /// SetShannonAsPlayer or SetDoolittleAsPlayer tagged last.
    /// </summary>
    public bool shannonIsPlayer {
        get { return shannon.gameObject.tag == "Player"; }
    }

    public bool doolittleIsPlayer {
        get { return doolittle.gameObject.tag == "Player"; }
    }

    /// <summary>
    /// y = 30 is the surface/underground threshold used here, in SetSurfaceState and in WarpTo; a
    /// height of 12 counts as underground.
    /// </summary>
    public bool isUnderground {
        get { return shannon.transform.position.y < 30f; }
    }

    public void Awake() {
        // Only the first instance becomes main; later instances do not replace it.
        if(!main) {
            main = this;
        }
    }

    public void Start() {
        EventManager.AddEventListener("pew-collect-passengers", OnPewCollectPassengers);
        EventManager.AddEventListener("pew-move-to-bottom", OnPewMoveToBottom);
        EventManager.AddEventListener("pew-move-to-top", OnPewMoveToTop);
        EventManager.AddEventListener("pew-reached-top", OnPewReachedTop);
        EventManager.AddEventListener("pew-reached-bottom", OnPewReachedBottom);
        EventManager.AddEventListener("pew-passengers-standing", OnPewPassengersStanding);

        EventManager.AddEventListener("enter-personnel-storage", OnEnterPersonnelStorage);
        EventManager.AddEventListener("storage-has-all-characters", OnExitPersonnelStorage);
        EventManager.AddEventListener("stand-outside-personnel-storage", OnStandOutsidePersonnelStorage);

        EventManager.AddEventListener("actor-start-conversation", OnStartConversation);
        EventManager.AddEventListener("start-conversation", OnStartConversation);
        EventManager.AddEventListener("end-conversation", OnEndConversation);

        EventManager.AddEventListener("enable-tour-blocking", OnEnableTourBlocking);
        EventManager.AddEventListener("disable-tour-blocking", OnDisableTourBlocking);
        EventManager.AddEventListener("visitors-collected", OnVisitorsCollected);

        // health check to see if the game state is already semi-advanced
        bool metDoolittle = GameStateManager.main.CheckCondition("distillery-met-doolittle");
        bool sawCarts     = GameStateManager.main.CheckCondition("distillery-saw-carts");
        // The waypoint var is compared as a string, so only an exact "Parked" takes the first
        // branch. Saw-carts is checked before met-doolittle, so the more advanced progress wins.
        string shuttlePoi = GameStateManager.main.GetGameVar("distillery-shuttle-waypoint").ToString();

        // player has already advanced a bit
        if(sawCarts) {
            if(shuttlePoi == "Parked") // player has at least once parked at start
                WarpToCarts();
            else if(DistilleryShuttleWaypoint.RestoreFromGameVars()) // player has at least been sent to another POI
                WarpToShuttle();
            else // player has not yet sent the shuttle to another POI
                WarpToCarts();
        } else if(metDoolittle) {
            // Met doolittle but has not yet seen the carts: resume underground at the altar warp.
            WarpToAltar();
        } else {
            // No recorded progress: start on the surface with shannon as the player.
            SetSurfaceState();
        }
    }

    public void Update() {
        // Scene-view aid only; the rays show each guide's facing as set by DirectBlockingGuide.
        Debug.DrawRay(doolittleBlockingGuide.position, doolittleBlockingGuide.forward, Color.red);
        Debug.DrawRay(conwayBlockingGuide.position, conwayBlockingGuide.forward, Color.green);
        Debug.DrawRay(shannonBlockingGuide.position, shannonBlockingGuide.forward, Color.blue);
    }

    /// <summary>
    /// Moves the Player tag to shannon and points the marker at shannon's NavMesh agent. The
    /// switch-player event is sent a frame later, after the tag and follower have changed.
    /// SetDoolittleAsPlayer is the mirror image.
    /// </summary>
    public void SetShannonAsPlayer() {
        shannon.gameObject.tag = "Player";
        doolittle.gameObject.tag = "Untagged";
        Marker.main.follower = shannon.agent;
        StartCoroutine(TimeUtils.DelayOneFrame(() => EventManager.TriggerEvent("switch-player"))); // first follow needs to be in sync
    }

    public void SetDoolittleAsPlayer() {
        shannon.gameObject.tag = "Untagged";
        doolittle.gameObject.tag = "Player";
        Marker.main.follower = doolittle.agent;
        StartCoroutine(TimeUtils.DelayOneFrame(() => EventManager.TriggerEvent("switch-player"))); // first follow needs to be in sync
    }

    public void SetSurfaceState() {
        // Surface layout: shannon is the player and leads, conway follows shannon, doolittle
        // stands at the altar, the camera blend is fully on Shannon and the pew is at the top.
        SetShannonAsPlayer();
        conway.Follow(shannon);
        shannon.ClearFollow();

        CameraRig.main.Blend("Doolittle", 0f);
        CameraRig.main.Blend("Shannon", 1f);
        DistilleryCameraRig.main.doolittleActor.enabled = false;
        DistilleryCameraRig.main.shannonActor.enabled = true;
        // The camera actor snaps to the marker, whose follower was just switched to shannon's
        // agent.
        DistilleryCameraRig.main.shannonActor.SnapToPosition(Marker.main.transform.position);
        DistilleryPew.main.SnapToTop();

        doolittle.SnapTo(altarStand);

        // still underground, so snap back to the church
        if (shannon.transform.position.y < 30f) {
            shannon.SnapTo(transform.Find("/WarpChurch"));
            // Conway is placed 2 units behind shannon, facing the same way.
            conway.SnapTo(shannon.transform.position - shannon.transform.forward * 2f, shannon.transform.forward);
        }

        // Starts the outside track while fading out the inside one with a duration argument of 10;
        // SetUndergroundState does the reverse.
        AudioEventManager.main.FadeOut("inside", 10f);
        AudioEventManager.main.Play("outside");

        StartCoroutine(TimeUtils.DelayOneFrame(() => EventManager.TriggerEvent("set-surface-state"))); // first follow needs to be in sync
    }

    public void SetUndergroundState() {
        // Underground layout: doolittle is the player and heads a chain in which conway follows
        // doolittle and shannon follows conway.
        SetDoolittleAsPlayer();
        shannon.Follow(conway);
        conway.Follow(doolittle);

        CameraRig.main.Blend("Doolittle", 1f);
        CameraRig.main.Blend("Shannon", 0f);
        DistilleryCameraRig.main.shannonActor.enabled = false;
        DistilleryCameraRig.main.doolittleActor.enabled = true;
        DistilleryCameraRig.main.doolittleActor.SnapToPosition(doolittle.gameObject.transform.position);
        DistilleryPew.main.SnapToBottom();

        AudioEventManager.main.FadeOut("outside", 10f);
        AudioEventManager.main.Play("inside");
        
        // Sets the same key Start checks, so a later Start resumes through WarpToAltar instead of
        // the surface state.
        GameStateManager.main.SetGameVar("distillery-met-doolittle", true, true);

        StartCoroutine(TimeUtils.DelayOneFrame(() => { // we have to wait a frame because of the (next frame) event processing above
            EventManager.TriggerEvent("set-underground-state"); 
            // OnVisitorsCollected also listens for this event, so entering the underground state
            // turns tour blocking on.
            EventManager.TriggerEvent("visitors-collected");
        }));
    }

    public void OnPewCollectPassengers() {
        // The Marker stays locked until the pew reaches the bottom or the top, where OnPewReachedBottom or OnPewReachedTop
        // unlocks it.
        Marker.main.Lock();

        // Follower components stop so the passengers stay put during the ride while doolittle
        // walks to the altar stand.
        conway.follower.enabled = false;
        shannon.follower.enabled = false;

        doolittle.MoveTo(altarStand);
    }

    public void OnPewReachedTop() {
        // At the top the chain becomes shannon following conway, with conway following no one.
        // Unlock(false) releases the marker locked in OnPewCollectPassengers.
        shannon.Follow(conway);
        conway.ClearFollow();

        Marker.main.Unlock(false);
    }

    public void OnPewMoveToBottom() {
        // Control changes hands as the pew starts moving, not on arrival: descending gives it to
        // doolittle, ascending to shannon.
        SetDoolittleAsPlayer();
    }

    public void OnPewMoveToTop() {
        SetShannonAsPlayer();
    }

    public void OnPewReachedBottom() {
        // Both follows are cleared on arrival, so neither conway nor shannon trails anyone at the
        // bottom.
        conway.ClearFollow();
        shannon.ClearFollow();

        Marker.main.Unlock(false);

        // force player col to find groun
        shannon.collider.enabled = false;
        shannon.collider.enabled = true;

        // Broadcast after the marker unlock and collider reset, once the characters are at the
        // bottom.
        EventManager.TriggerEvent("set-all-actors-dirty");
    }

    public void OnPewPassengersStanding() {
        // player follows conway at bottom
        if(DistilleryPew.main.atTop) {
            conway.follower.enabled = true;
            shannon.follower.enabled = false;
            // (shannon will reset follow when pew move is done)
        } else {
            conway.follower.enabled = true;
            shannon.follower.enabled = true;
        }
    }

    public void OnVisitorsCollected() {
        tourBlocking = true;
    }

    private void OnEnterPersonnelStorage() {
        // The cursor stays hidden until the delayed block in OnExitPersonnelStorage sends
        // enable-cursor.
        EventManager.TriggerEvent("disable-cursor");

        doolittle.MoveTo(doolittleInsideStoragePosition);
    }

    private void OnExitPersonnelStorage()  {
        // Handles storage-has-all-characters. Doolittle walks out; after a delay argument of 5,
        // the move is cleared and cursor, degauss, actors, marker and tour blocking are restored
        // together.
        doolittle.MoveTo(doolittleOutsideStoragePosition);
        
        StartCoroutine(TimeUtils.Delay(() => {
            doolittle.ClearMove();

            EventManager.TriggerEvent("enable-cursor");
            EventManager.TriggerEvent("enable-degauss");

            // Clears the global actor suppression flag.
            Actor.suppressAll = false;
            Marker.main.Unlock(true);
            tourBlocking = true;
        }, 5f));
    }

    private void OnStandOutsidePersonnelStorage() {
        doolittle.MoveTo(doolittleOutsideStoragePosition);
    }


    public void OnEnableTourBlocking() {
        tourBlocking = true;
    }

    public void OnDisableTourBlocking() {
        tourBlocking = false;
    }

    public void OnStartConversation() {
        // Blocking is applied once per conversation, and only when tour blocking is on, an actor
        // is current and doolittle is the player. The active action name picks the layout:
        // "Skeleton", "Companion", or anything else for the layout centered on doolittle.
        if(tourBlocking && Actor.current && doolittleIsPlayer && !tourBlockingApplied) {
            tourBlockingApplied = true;

            if(Actor.current.activeAction.action == "Skeleton")
                ApplySkeletonBlocking();
            else if(Actor.current.activeAction.action == "Companion")
                ApplyCompanionBlocking();
            else
                ApplyDoolittleBlocking();
        }
    }

    public void OnEndConversation() {
        // Uses the same conditions without checking tourBlockingApplied. Moves are cleared and the
        // chain conway-follows-doolittle, shannon-follows-conway is restored before the per-type
        // undo, which clears looks and, for the skeleton, disengages the glitch.
        if(tourBlocking && Actor.current && doolittleIsPlayer) {
            tourBlockingApplied = false;

            // force changes to block NPC's dialog --needs another update()
            doolittle.ClearMove();
            shannon.ClearMove();
            conway.ClearMove();
            conway.Follow(doolittle);
            shannon.Follow(conway);

            if(Actor.current.activeAction.action == "Skeleton")
                UndoSkeletonBlocking();
            else if(Actor.current.activeAction.action == "Companion")
                UndoCompanionBlocking();
            else
                UndoDoolittleBlocking();
        }
    }

    // Skeleton

    // skwip positions
    public void ApplySkeletonBlocking() {
        GameObject glitch = Actor.current.GetComponent<DistillerySkeletonModal>().glitch.gameObject;
        // DontRequireReceiver means no error is raised if nothing on the glitch handles
        // DoolittleEngage.
        glitch.SendMessage("DoolittleEngage",SendMessageOptions.DontRequireReceiver);

        skeletonPoi.position = glitch.transform.position + Vector3.up * 1.5f;

        // you position
        doolittleBlockingGuide.position = doolittle.transform.position;
        // Doolittle's guide stays where doolittle stands, only turned to face the glitch.
        DirectBlockingGuide(doolittleBlockingGuide, glitch.transform.position);

        // stacked
        float skwipToDoolittle = Vector3.Distance(glitch.transform.position,doolittle.transform.position);        
        float skwipToConway = Vector3.Distance(glitch.transform.position,conway.transform.position);

        conwayBlockingGuide.position = conway.transform.position;
        DirectBlockingGuide(conwayBlockingGuide, glitch.transform.position);

        // Conway is pulled in only when more than 1 unit farther from the glitch than doolittle.
        // With doolittle at 3 and conway at 6, conway's guide lands 5 units from the glitch on
        // conway's side.
        if(skwipToConway > skwipToDoolittle + 1f) {
            conwayBlockingGuide.position = (glitch.transform.position - conwayBlockingGuide.forward * (skwipToDoolittle +2));
            SnapBlockingGuide(conwayBlockingGuide);
            DirectBlockingGuide(conwayBlockingGuide, glitch.transform.position);
        }

        // Guides closer than 2 units are each pushed 1 unit apart along the line between them,
        // then re-snapped to the NavMesh.
        if(Vector3.Distance(doolittleBlockingGuide.position, conwayBlockingGuide.position) < 2f) {
            Vector3 dir = (doolittleBlockingGuide.position - conwayBlockingGuide.position).normalized;
            doolittleBlockingGuide.position += dir;
            conwayBlockingGuide.position -= dir;
            SnapBlockingGuide(doolittleBlockingGuide);
            SnapBlockingGuide(conwayBlockingGuide);
        }

        // lined
        float skwipToShannon = Vector3.Distance(glitch.transform.position,shannon.transform.position);

        shannonBlockingGuide.position = shannon.transform.position;
        DirectBlockingGuide(shannonBlockingGuide, glitch.transform.position);

        // Shannon's threshold is 2 units beyond doolittle, and shannon lands at the same radius
        // conway uses. That is why the conway/shannon spacing check follows.
        if(skwipToShannon > skwipToDoolittle+2) {
            shannonBlockingGuide.position = (glitch.transform.position - shannonBlockingGuide.forward * (skwipToDoolittle+2));
            SnapBlockingGuide(shannonBlockingGuide);
            DirectBlockingGuide(shannonBlockingGuide, glitch.transform.position);
        }

        if(Vector3.Distance(conwayBlockingGuide.position, shannonBlockingGuide.position) < 2f) {
            Vector3 dir = (conwayBlockingGuide.position - shannonBlockingGuide.position).normalized;
            conwayBlockingGuide.position += dir;
            shannonBlockingGuide.position -= dir;
            SnapBlockingGuide(conwayBlockingGuide);
            SnapBlockingGuide(shannonBlockingGuide);
        }

        // move there
        doolittle.ClearMove();
        // Old move targets are cleared before each MoveTo. Conway and shannon also drop their
        // follow, which OnEndConversation re-establishes.
        doolittle.MoveTo(doolittleBlockingGuide);
        doolittle.LookAt(skeletonPoi);

        conway.ClearFollow();
        conway.ClearMove();
        conway.LookAt(skeletonPoi);
        conway.MoveTo(conwayBlockingGuide);

        shannon.ClearFollow();
        shannon.ClearMove();
        shannon.LookAt(skeletonPoi);
        shannon.MoveTo(shannonBlockingGuide);
    }

    public void UndoSkeletonBlocking() {
        GameObject glitch = Actor.current.GetComponent<DistillerySkeletonModal>().glitch.gameObject;
        // Sent the same way as DoolittleEngage in ApplySkeletonBlocking.
        glitch.SendMessage("DoolittleDisengage",SendMessageOptions.DontRequireReceiver);

        doolittle.ClearLook();
        conway.ClearLook();
        shannon.ClearLook();
    }

    // Companion

    // circle bot
    public void ApplyCompanionBlocking() {
        // Uses the action's playerPosition when one is set; otherwise it estimates a point from
        // conway's position.
        Transform poi = Actor.current.activeAction.playerPosition;

        // approximate placement if none given
        if(poi == null) {
            // skeletonPoi is reused as the fallback, so its position is overwritten here.
            poi = skeletonPoi;
            poi.position = conway.transform.position;
            DirectBlockingGuide(poi, Actor.current.transform.position);
            // After being turned to face the current actor, the point moves one unit forward if
            // conway's platform is not idling, then always one unit to the right.
            if(!conway.platform.idling)
                poi.position += poi.forward;
            poi.position += poi.right;
        }

        // Conway stands one unit left of the point and shannon one unit right. Each faces halfway
        // between forward and inward, so the two face each other at an angle.
        conwayBlockingGuide.position = poi.position - poi.right;
        conwayBlockingGuide.forward = Vector3.Slerp(poi.forward,poi.right,0.5f);
        SnapBlockingGuide(conwayBlockingGuide);

        shannonBlockingGuide.position = poi.position + poi.right;
        shannonBlockingGuide.forward = Vector3.Slerp(poi.forward,-poi.right,0.5f);
        SnapBlockingGuide(shannonBlockingGuide);

        // leave player alone unless near
        float doolittleDistance = Vector3.Distance(doolittle.transform.position,poi.position);
        // Doolittle is moved only when within 2 units of the point. The guide goes 4 units back
        // from doolittle, away from the current actor.
        if(doolittleDistance < 2f) {
            doolittleBlockingGuide.position = doolittle.transform.position;
            DirectBlockingGuide(doolittleBlockingGuide, Actor.current.transform.position);
            doolittleBlockingGuide.position = (doolittleBlockingGuide.position - doolittleBlockingGuide.forward * 4);
            SnapBlockingGuide(doolittleBlockingGuide);
            doolittle.ClearMove();
            doolittle.MoveTo(doolittleBlockingGuide);
        }

        // move
        asideDialogHint.position = Vector3.Lerp(conwayBlockingGuide.position,shannonBlockingGuide.position,0.5f) + Vector3.up * 2;

        conway.ClearFollow();
        conway.ClearMove();
        // The companions look at each other's focus, not at the speaker.
        conway.LookAt(shannon.focus);
        conway.MoveTo(conwayBlockingGuide);

        shannon.ClearFollow();
        shannon.ClearMove();
        shannon.LookAt(conway.focus);
        shannon.MoveTo(shannonBlockingGuide);
    }

    public void UndoCompanionBlocking() {
        conway.ClearLook();
        shannon.ClearLook();
    }


    // Doolittle

    public void ApplyDoolittleBlocking() {
        // conway's blocking position
        float doolittleDistance = Vector3.Distance(doolittle.transform.position,conway.transform.position);
        conwayBlockingGuide.position = conway.transform.position;
        // Conway keeps its position unless more than 2.25 units from doolittle; then its guide is
        // set 3 units from doolittle along the line toward conway. At 10 units away, conway walks
        // 7 units closer.
        if(doolittleDistance > 2.25f) {
            DirectBlockingGuide(conwayBlockingGuide, doolittle.transform.position);
            conwayBlockingGuide.position = doolittle.transform.position - conwayBlockingGuide.forward * 3;
            SnapBlockingGuide(conwayBlockingGuide);
        }

        // shannon's blocking position
        doolittleDistance = Vector3.Distance(doolittle.transform.position,shannon.transform.position);
        shannonBlockingGuide.position = shannon.transform.position;
        // Shannon has a looser 4.25 threshold but the same 3-unit radius, so both guides can end
        // up near each other; the spacing step below handles that.
        if(doolittleDistance > 4.25f) {
            DirectBlockingGuide(shannonBlockingGuide, doolittle.transform.position);
            shannonBlockingGuide.position = doolittle.transform.position - shannonBlockingGuide.forward * 3;
            SnapBlockingGuide(shannonBlockingGuide);
        }

        // shuffle over a bit if too close
        if(Vector3.Distance(conwayBlockingGuide.position, shannonBlockingGuide.position) < 2f) {
            Vector3 dir = (conwayBlockingGuide.position - shannonBlockingGuide.position).normalized;
            conwayBlockingGuide.position += dir;
            shannonBlockingGuide.position -= dir;
            SnapBlockingGuide(conwayBlockingGuide);
            SnapBlockingGuide(shannonBlockingGuide);
        }

        // doolittle position, if needed
        Vector3 doolittlePOI = Vector3.Lerp(shannonBlockingGuide.position,conwayBlockingGuide.position,.5f);
        // Doolittle turns toward the midpoint of the companions' guides. If still moving, its
        // guide is one unit ahead along the current heading.
        if(doolittle.platform.idling) {
            doolittleBlockingGuide.position = doolittle.transform.position;
         } else {
            doolittleBlockingGuide.position = doolittle.transform.position + doolittle.transform.forward;
            SnapBlockingGuide(doolittleBlockingGuide);
        }
        DirectBlockingGuide(doolittleBlockingGuide, doolittlePOI);

        // conway guide
        conway.ClearFollow();
        conway.ClearMove();
        conway.LookAt(doolittle.focus);
        conway.MoveTo(conwayBlockingGuide);

        // shannon guide
        shannon.ClearFollow();
        shannon.ClearMove();
        shannon.LookAt(doolittle.focus);
        shannon.MoveTo(shannonBlockingGuide);

        // doolittle's guide
        doolittle.ClearMove();
        doolittle.MoveTo(doolittleBlockingGuide);
    }

    public void UndoDoolittleBlocking() {
        conway.ClearLook();
        shannon.ClearLook();
    }

    public void DirectBlockingGuide(Transform t, Vector3 target) {
        // Facing is computed in the horizontal plane only; y is zeroed before normalizing so
        // guides stay upright.
        Vector3 delta = target - t.position;
        delta.y = 0;
        delta.Normalize();
        t.forward = delta;
    }

    public void SnapBlockingGuide(Transform t) {
        NavMeshHit hit = new NavMeshHit();
        // Moves t to the nearest NavMesh point within 10 units in any area. If none is found, t is
        // left where it was.
        if(NavMesh.SamplePosition(t.position,out hit,10,NavMesh.AllAreas)) {
            t.position = hit.position;
        }

    }

    public void WarpTo(Transform t) {
        // Characters are found by absolute scene path here; these locals hide the fields of the
        // same names.
        CharacterManager shannon = transform.Find("/Shannon").GetComponent<CharacterManager>();
        CharacterManager conway = transform.Find("/Conway").GetComponent<CharacterManager>();
        CharacterManager doolittle = transform.Find("/Doolittle").GetComponent<CharacterManager>();

        // The y-below-30 test picks the underground or surface layout; each branch then calls the
        // matching Set...State.
        if(t.position.y < 30f) { // underground
            doolittle.SnapTo(t);
            // Underground formation: conway 2 back and 2 right, shannon 2 back and 2 left of the
            // warp point, both facing its forward.
            conway.SnapTo(t.position - t.forward * 2 + t.right * 2, t.forward);
            shannon.SnapTo(t.position - t.forward * 2 - t.right * 2, t.forward);

            conway.Follow(doolittle);
            shannon.Follow(doolittle);

            SetDoolittleAsPlayer();
            DistilleryPew.main.SnapToBottom();
            Marker.main.MoveToFollower();

            DistilleryCameraRig.main.shannonActor.enabled = false;
            DistilleryCameraRig.main.doolittleActor.enabled = true;
            DistilleryCameraRig.main.doolittleActor.SnapToPosition(t.position);
            CameraRig.main.Blend("Doolittle", 1f);
            CameraRig.main.Blend("Shannon", 0f);

            // SetUndergroundState then sets shannon to follow conway, switches the audio and
            // records the met-doolittle var.
            SetUndergroundState();
        } else { // above ground
            // On the surface, doolittle goes to the /BlockingAltar transform whatever the warp
            // point is.
            doolittle.SnapTo(transform.Find("/BlockingAltar"));
            shannon.SnapTo(t);
            shannon.ClearFollow(); // church starts following him
            // Conway is placed 2 back and 1 left of the warp point, facing its forward.
            conway.SnapTo(t.position - t.forward * 2 - t.right, t.forward);
            conway.Follow(shannon);

            SetShannonAsPlayer();
            DistilleryPew.main.SnapToTop();
            Marker.main.MoveToFollower();

            DistilleryCameraRig.main.doolittleActor.enabled = false;
            DistilleryCameraRig.main.shannonActor.enabled = true;
            DistilleryCameraRig.main.shannonActor.SnapToPosition(t.position);
            CameraRig.main.Blend("Doolittle", 0f);
            CameraRig.main.Blend("Shannon", 1f);

            SetSurfaceState();
        }
    }

    public void WarpToChurch() {
        WarpTo(transform.Find("/WarpChurch"));
    }

    public void WarpToAltar() {
        WarpTo(transform.Find("/WarpAltar"));
    }

    public void WarpToCarts() {
        // The carts warp uses the /WarpShuttle transform, which is separate from the
        // /DistilleryShuttle/Warp point used by WarpToShuttle.
        WarpTo(transform.Find("/WarpShuttle"));
    }

    public void WarpToShuttle() {
        WarpTo(transform.Find("/DistilleryShuttle/Warp"));
        // After the warp, the Shuttle camera control is fully weighted and the camera snapped;
        // both dismount handlers then run one frame later.
        CameraRig.main.controls["Shuttle"].weight = 1f;
        DistilleryCameraRig.main.Snap();
        StartCoroutine(TimeUtils.DelayOneFrame(DistilleryCameraRig.main.OnDismountShuttle));
        StartCoroutine(TimeUtils.DelayOneFrame(DistilleryNavigation.main.OnDismountShuttle));
    }
}
