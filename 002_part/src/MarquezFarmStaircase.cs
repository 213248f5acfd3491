/*
 * Walks a character up or down a staircase using a baked animation. WalkUp or WalkDown sets the
 * mode, disables the companion follower and moves the character to the matching start point, with
 * Setup as the completion callback. Setup disables the navigation agent, fades in the stair clip
 * and raises the start event. LateUpdate holds the transform on the start point until the clip
 * finishes. Teardown then places the transform at root, re-enables the agent and the companion,
 * and raises the end event. Start must have run first to cache the manager, the companion and both
 * animation states.
 */
using UnityEngine;

public class MarquezFarmStaircase : MonoBehaviour
{
    public string walkUpAnimationName;
    public string walkDownAnimationName;
    public Transform root;
    public Transform upStartPosition;
    public Transform upEndPosition;
    public Transform downStartPosition;
    public Transform downEndPosition;
    protected CharacterManager manager;
    protected CharacterCompanion companion;
    protected AnimationState walkUpAnimation;
    protected AnimationState walkDownAnimation;
    protected string currentAnimationName = string.Empty;
    protected bool transitionEnabled;
    protected AnimationState currentAnimation;
    /// <summary>
    /// 0 means up, 1 means down; set by WalkUp or WalkDown and read by Setup, LateUpdate and
    /// Teardown.
    /// </summary>
    protected int mode;

    public void Start()
    {
        // The companion may be absent, and each use of it checks for null; manager is used without
        // a check.
        manager = GetComponent<CharacterManager>();
        companion = GetComponent<CharacterCompanion>();
        walkUpAnimation = base.animation[walkUpAnimationName];
        walkDownAnimation = base.animation[walkDownAnimationName];
    }

    public void WalkUp()
    {
        mode = 0;
        if (companion != null)
        {
            companion.enabled = false;
        }
        manager.MoveTo(upStartPosition, delegate
        {
            Setup();
        });
    }

    public void WalkDown()
    {
        mode = 1;
        if (companion != null)
        {
            companion.enabled = false;
        }
        manager.MoveTo(downStartPosition, delegate
        {
            Setup();
        });
    }

    public void Setup()
    {
        if (mode == 0)
        {
            EventManager.TriggerEvent("companion-start-stairs-up");
        }
        else
        {
            EventManager.TriggerEvent("companion-start-stairs-down");
        }
        manager.agent.enabled = false;
        // Mobility is set to 0 only when going up, and Teardown clears it only when going down.
        if (mode == 0)
        {
            manager.SetMobility(0f);
        }
        // Layer 20 puts the stair clips above lower animation layers, so they take priority while
        // playing.
        walkUpAnimation.layer = 20;
        walkDownAnimation.layer = 20;
        currentAnimationName = ((mode == 0) ? walkUpAnimationName : walkDownAnimationName);
        currentAnimation = ((mode == 0) ? walkUpAnimation : walkDownAnimation);
        // Restarting at time 0 with weight 0 lets Blend raise the clip to full weight over 0.25
        // seconds.
        currentAnimation.normalizedTime = 0f;
        currentAnimation.enabled = true;
        currentAnimation.weight = 0f;
        base.animation.Blend(currentAnimationName, 1f, 0.25f);
        transitionEnabled = true;
    }

    public void Teardown()
    {
        // The transform jumps to root and takes the end point's facing before the clip is disabled
        // and the pose resampled.
        base.transform.position = root.position;
        base.transform.rotation = ((mode == 0) ? upEndPosition.rotation : downEndPosition.rotation);
        currentAnimation.weight = 0f;
        currentAnimation.enabled = false;
        base.animation.Sample();
        transitionEnabled = false;
        manager.agent.enabled = true;
        if (mode == 1)
        {
            manager.ClearMobility();
        }
        if (companion != null)
        {
            companion.enabled = true;
        }
        if (mode == 0)
        {
            EventManager.TriggerEvent("companion-end-stairs-up");
        }
        else
        {
            EventManager.TriggerEvent("companion-end-stairs-down");
        }
    }

    public void LateUpdate()
    {
        if (transitionEnabled)
        {
            // Position moves toward the start point at up to 2 units per second, and forward turns
            // at the same rate, for the whole clip.
            base.transform.position = Vector3.MoveTowards(base.transform.position, (mode == 0) ? upStartPosition.position : downStartPosition.position, Time.deltaTime * 2f);
            base.transform.forward = Vector3.MoveTowards(base.transform.forward, (mode == 0) ? upStartPosition.forward : downStartPosition.forward, Time.deltaTime * 2f);
            // Teardown clears transitionEnabled, so it runs once for each Setup.
            if (currentAnimation.normalizedTime >= 1f)
            {
                Teardown();
            }
        }
    }
}
