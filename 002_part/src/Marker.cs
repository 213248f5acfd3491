using UnityEngine;

/// <summary>
/// Click-to-move marker. Stake and ring show the destination while the follower agent walks to it.
/// </summary>
public class Marker : MonoBehaviour
{
    public static Marker main;

    // Instance variables

    public NavMeshAgent follower;
    [HideInInspector]
    public Vector3 target;
    [HideInInspector]
    public System.Func<Vector3,Vector3> OnTargetSet; // optional

    protected int lockCount = 0;
    public bool unlocked{ get { return lockCount == 0; } }

    protected Noise1 pulse;
    protected Transform stakeHalo;
    protected Transform ring;

    public float displayMinimumDistance = 3;
    public float moveMinimumDistance = 0.5f;

    protected AudioClip stakeSound;
    protected AudioClip horseshoeSound;

    // Methods

    public void Awake()
    {
        // The first instance becomes main; later ones keep running but are not the one others
        // reach through main.
        if( !main ){
            main = this;
        }
    }

    public void Start()
    {
        stakeHalo = transform.Find("StakeHalo");
        ring = transform.Find("Ring");

        // Two samples 0 and 1, so Linear gives a value between 0 and 1 used to scale the ring
        // glow.
        pulse = new Noise1(2);
        pulse.samples[0] = 0;
        pulse.samples[1] = 1;

        // MarkerHit sits below Marker, and layer 1 is synced so the two clips stay in step.
        animation["MarkerHit"].layer = 1;
        animation["Marker"].layer = 2;
        animation.SyncLayer(1);

        stakeSound = (AudioClip)Resources.Load("MarkerStakeSound",typeof(AudioClip));
        horseshoeSound = (AudioClip)Resources.Load("OptionChooseSound",typeof(AudioClip));
    }

    public void OnDestroy()
    {
        if( main == this ){
            main = null;
        }
    }

    public void Lock() // see Unlock()
    {
        lockCount += 1;
    }

    // Hint: player methods _should_ pass parameter force = false
    // Hint: autopilot methods _should_ pass parameter force = true

    // Temporarily removes control over the Mark. You can still call the
    // methods below, but the marker will not move until you either Unlock()
    // or set force = true

    public void Unlock( bool force = false )
    {
        if( force ){
            lockCount = 0;
        } else {
            lockCount -= 1;
        }
        // Extra Unlock calls cannot push the count below zero, so one Lock after them locks again.
        if( lockCount < 0 ){
            lockCount = 0;
        }
    }

    // If unlocked, the marker is lifted into the air, so the nav mesh
    // agent can get to the marker's target.

    public void Lift( bool force = false )
    {
        if( force || lockCount == 0 ){
            Clear();
            // Turning the collider off while lifted keeps the stake from being hit before Drop
            // turns it on again.
            collider.enabled = false; // stake active when marker is dropped
        }
    }

    // If unlocked, the marker's target (where the nav mesh agent is trying
    // to go) will be immediately moved to this location.

    public void Move( Vector3 position, bool force = false )
    {
        if( force || lockCount == 0 ){
            // Ignore the above conditional if it's forced
            bool val;
            if( force ){
                val = true;
            } else {
                // Measure distance from follower to new target
                val = Vector3.Distance(position,follower.transform.position) > moveMinimumDistance;
            }
            if( val ){
                // Only move target if it's not too close, but stil warrants a move
                if( OnTargetSet != null ){
                    // OnTargetSet can change the requested point; target stores the result, not
                    // the raw position.
                    target = OnTargetSet(position);
                } else {
                    target = position;
                }
                if( follower.enabled ){
                    // A dead marker doesn't need setting a target
                    follower.SetDestination(target);
                }
            }
        }
    }

    // If unlocked, drops the marker and shows it to the player,
    // allowing a silent mode

    public void Drop( bool silent = false, bool force = false )
    {
        if( force || lockCount == 0 ){
            collider.enabled = true;
            bool alreadySet;
            // Direction from the follower to its destination, flattened; when zero length, such as
            // on arrival, nothing is placed and no event fires.
            Vector3 up = ( follower.destination - follower.transform.position ).normalized;
            up.y = 0;
            if( up.magnitude > 0 ){
                // Within 0.1 of where it already stands, the marker counts as already set and does
                // not play its animation again.
                alreadySet = Vector3.Distance(transform.position,follower.destination) < 0.1f;
                // The marker faces back toward the follower.
                transform.forward = -up;
                transform.position = follower.destination;
                if( !silent && !alreadySet && Vector3.Distance(follower.destination,follower.transform.position) > displayMinimumDistance ){
                    Display();
                }
                EventManager.TriggerEvent("marker-dropped");
            }
        }
    }

    // A convenience wrapper around Lift(), Move(), Drop()

    public void Drop( Vector3 position, bool silent = false, bool force = false )
    {
        // Order matters: Lift clears the animation and disables the collider, Move sets the
        // destination, then Drop places the marker at it.
        Lift(force);
        Move(position,force);
        Drop(silent,force);
    }

    // Moves the marker and the follower immediately

    public void Warp( Vector3 position )
    {
        // Calculate the correct nav mesh target to use
        if( OnTargetSet != null ){
            target = OnTargetSet(position);
        } else {
            target = position;
        }
        // Make follower recalc his path (try to avoid this)
        follower.enabled = true;
        // SetDestination needs the agent enabled; it is then disabled so the position can be set
        // directly without the agent pulling it back.
        follower.SetDestination(target);
        follower.enabled = false;
        // Warp the follower
        follower.transform.position = follower.destination;
        transform.position = follower.transform.position;
        // Turn him back on
        follower.enabled = true;
        // Clear it of animation flags
        Clear();
    }

    // A convenience wrapper around Warp()

    public void Warp( Transform t )
    {
        Warp(t.position);
        follower.transform.rotation = t.rotation;
    }

    // Moves the marker (not target) to its follower's location

    public void MoveToFollower()
    {
        // Also overwrites target, so any earlier destination is lost.
        target = transform.position = follower.transform.position;
    }

    // Controls the animation of the player's direct face focus.

    // Hint: whenever you display, also clear the marker
    // Warp() calls Clear()
    // Drop( bool slient ) calls Display() when unlocked and unclear

    public void Display()
    {
        // Both clips restart from zero together so the stake and the hit effect begin at the same
        // moment.
        animation["Marker"].time = animation["MarkerHit"].time = 0;
        animation.Play("Marker");
        animation.Play("MarkerHit");
    }

    // Controls the animation of the NPC's face focus

    public void DisplayManual( Vector3 sourcePosition, Vector3 targetPosition )
    {
        Vector3 up = ( targetPosition - sourcePosition ).normalized;
        up.y = 0;
        // Normalizing again after removing Y; a purely vertical offset ends at zero and the
        // sqrMagnitude check skips it.
        up.Normalize();
        if( up.sqrMagnitude > 0 && Vector3.Distance(sourcePosition,targetPosition) > displayMinimumDistance ){
            transform.forward = -up;
            transform.position = targetPosition;
            Display();
        }
    }

    public void Clear()
    {
        // Stop animations and ensure that they are
        animation["Marker"].normalizedTime = animation["MarkerHit"].normalizedTime = 1;
        animation.Sample();
        animation.Stop();
    }

    // Don't do more than this. Special scripting functionality should be minimal
    public void Stop() // needed for Cinematic sequence
    {        
        Clear();
        if( follower != null && follower.enabled ){
            follower.Stop();
        }
    }

    public void LateUpdate()
    {
        // Render the ring as a billboard

        var here = stakeHalo;
        var look = transform.position - Camera.main.transform.position;
        Vector3 normal = look.normalized;
        ring.forward = normal;
        here.forward = normal;

        // When on, shows the stake highlighted to the player, while it waits for attention

        var size = ring.localScale;
        // The pulse runs only while the ring is scaled above zero, in other words visible.
        if( size.x > 0 ){
            float value = ring.renderer.material.GetFloat("_Albedo");
            // Scales the stored value each frame by 0 to 1, compounding, at eight pulse steps per
            // second.
            ring.renderer.material.SetFloat("_Albedo",value*pulse.Linear(Time.time*8));
        }
    }

    // Sound Effects

    public void OnStakeHit()
    {
        audio.volume = 0.1f;
        audio.clip = stakeSound;
        audio.Play();
    }

    public void OnHorseshoeHit()
    {
        audio.volume = 0.05f;
        audio.clip = horseshoeSound;
        audio.Play();
    }
}
