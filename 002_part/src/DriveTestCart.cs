/*
 * Drives a cart along a NavMeshAgent path by its own kinematics. The agent only plans, with its
 * position and rotation updates turned off. Each physics step runs a fixed pipeline. Navigation
 * picks a target point and a forward or reverse direction, the target step turns it into a signed
 * distance, steering and speed ease toward ideal values, the drive step advances the axles, and
 * the surface step fits the cart to the ground under its wheels. SetTarget is the input entry
 * point, and the static main points to the first instance to wake.
 */
using UnityEngine;

public class DriveTestCart : MonoBehaviour
{
    public static DriveTestCart main;

    /// <summary>
    /// Half the track width: wheels sit at plus or minus this value on local x.
    /// </summary>
    public float axleExtent;
    /// <summary>
    /// Half the wheelbase: wheels sit at plus or minus this value on local z. The drive step uses
    /// twice this value as the axle spacing.
    /// </summary>
    public float wheelExtent;
    public float wheelRadius;
    public float maxSteeringAngle;
    public float minSpeed;
    public float maxSpeed;
    public float acceleration;
    public float stoppingDistance;
    /// <summary>
    /// Reverse is chosen only when the heading lies within this many degrees of straight behind and
    /// the target is no farther than reverseDistance.
    /// </summary>
    public float reverseAngle;
    public float reverseDistance;
    /// <summary>
    /// Radius of the two circles beside the cart, centred this far to each side, that count as its
    /// blind spot.
    /// </summary>
    public float turnRadius;

    /// <summary>
    /// Degrees of steering-wheel roll at full steering lock.
    /// </summary>
    public float steeringWheelFactor;
    /// <summary>
    /// Pitch spring: springFactor is the stiffness, and springTimescale is the integration step.
    /// With a timescale of 1, springDamping is the share of velocity kept each step.
    /// </summary>
    public float springFactor;
    public float springDamping;
    public float springTimescale;
    /// <summary>
    /// Scales the smoothed ground normal into suspension tilt in degrees.
    /// </summary>
    public float suspensionFactor;

    [HideInInspector]
    public NavMeshAgent agent;
    [HideInInspector]
    public int driveDirection;
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float steeringAngle;
    [HideInInspector]
    public float travelDistance;
    [HideInInspector]
    public bool idling;
    [HideInInspector]
    public float distanceToTarget;
    [HideInInspector]
    public Vector3 inputPosition;
    [HideInInspector]
    public Vector3 targetPosition;
    [HideInInspector]
    public Spline spline;

    [HideInInspector]
    public float bodyPitch;
    [HideInInspector]
    public float bodyRoll;
    [HideInInspector]
    public float wheelRotation;

    public Transform body;
    public Transform suspension;
    public Transform frontWheelLeft;
    public Transform frontWheelRight;
    public Transform backWheelLeft;
    public Transform backWheelRight;
    public Transform steeringWheel;

    /// <summary>
    /// Set in Start from wheelRadius, so later changes to the radius don't affect wheel spin.
    /// </summary>
    protected float wheelCircumference;
    protected float steeringVelocity;
    /// <summary>
    /// Rate-limited step between the raw ideal angle and the smoothed steeringAngle.
    /// </summary>
    protected float idealSteeringAngle;
    /// <summary>
    /// Back-wheel world positions from the previous moving step. Each wheel sums its own travel, so
    /// inner and outer wheels spin differently in a turn.
    /// </summary>
    protected Vector3 backWheelLeftLastPos;
    protected Vector3 backWheelRightLastPos;
    protected float backWheelLeftTravelDistance;
    protected float backWheelRightTravelDistance;

    protected float bodyPitchVelocity;
    protected float bodyPitchTarget;

    /// <summary>
    /// Eased toward plus or minus acceleration, or 0, at 4 per second; it drives body pitch.
    /// </summary>
    protected float accelerationVelocity;

    /// <summary>
    /// Spring-smoothed ground normal that tilts the suspension transform.
    /// </summary>
    protected Vector3 suspensionNormal;
    protected Vector3 suspensionNormalVelocity;

    public void Awake ()
    {
        if (main == null)
            main = this;

        agent = GetComponent<NavMeshAgent>();
        // The agent only plans; the cart moves itself and reports back through nextPosition.
        agent.updatePosition = false;
        agent.updateRotation = false;
    }

    public void Start ()
    {
        idling = true;
        driveDirection = 1;
        wheelCircumference = Mathf.PI * 2 * wheelRadius;
        // Seeds the last positions so the first moving step doesn't count travel from the world
        // origin.
        backWheelLeftLastPos = backWheelLeft.position;
        backWheelRightLastPos = backWheelRight.position;
        suspensionNormal = transform.up;
    }

    public void FixedUpdate ()
    {
        // Order matters: each step reads what the step before it wrote. For example, UpdateSpeed
        // reads distanceToTarget from UpdateTarget and steeringAngle from UpdateSteering.
        UpdateNavigation();
        UpdateTarget();
        UpdateSteering();
        UpdateSpeed();
        UpdateDrive();
        UpdateSurface();
        // Keeps the agent's internal position in step with the cart, because updatePosition is
        // off.
        agent.nextPosition = transform.position;
        // Moves the main camera's parent, so the camera keeps its local offset from the cart.
        Camera.main.transform.parent.position = transform.position;
    }

    public void SetTarget (Vector3 pos)
    {
        // The marker shows the raw point, while navigation uses the deblinded point.
        Marker.main.Drop(pos);
        inputPosition = Deblind(pos);
    }

    public void UpdateNavigation ()
    {
        // Replanning every physics step keeps the path current as the cart moves.
        agent.SetDestination(inputPosition);
        spline = new Spline(agent.path.corners);
        // More than two corners means the path bends. The first corner outside the blind spot
        // becomes the target, and the destination is used if every corner is inside it.
        if (agent.path.corners.Length > 2)
        {
            targetPosition = agent.destination;
            foreach (var pos in agent.path.corners)
            {
                if (InBlindSpot(pos)) continue;
                targetPosition = pos;
                break;
            }
        }
        else
        {
            // A straight path: steeringTarget is the next point the agent heads for.
            targetPosition = agent.steeringTarget;
        }
        var target = GetHeading();
        var angle = Vector3.Angle(transform.forward, target);
        var distance = Vector3.Distance(transform.position, targetPosition);
        // With reverseAngle 30 and reverseDistance 5, a heading 170 degrees off forward with the
        // target 3 away gives -1. At 140 degrees, or with the target 6 away, it gives 1.
        if (angle < 180 - reverseAngle || distance > reverseDistance)
            driveDirection = 1;
        else
            driveDirection = -1;
    }

    public void UpdateTarget ()
    {
        var target = GetHeading();
        var rightPoint = transform.position - transform.right * turnRadius;
        var leftPoint = transform.position + transform.right * turnRadius;
        // A target inside either turning circle can't be reached by turning, so the distance
        // becomes its signed offset along forward instead of path length.
        if (Vector3.Distance(targetPosition, rightPoint) < turnRadius || Vector3.Distance(targetPosition, leftPoint) < turnRadius)
        {
            var plane = new Plane(transform.forward, transform.position);
            var forwardDist = plane.GetDistanceToPoint(targetPosition);
            // Target behind: if it lies more than turnRadius to the side, its positive distance
            // keeps the cart driving forward. Otherwise zero lets it settle.
            if (forwardDist < 0)
            {
                plane = new Plane(transform.right, transform.position);
                if (Mathf.Abs(plane.GetDistanceToPoint(targetPosition)) > turnRadius)
                {
                    forwardDist = Mathf.Abs(forwardDist);
                }
                else
                {
                    forwardDist = 0;
                }
            }
            distanceToTarget = forwardDist;
        }
        else
        {
            // Outside the circles, the agent's remaining path length is used, negated when the
            // heading points behind. For example, 8 remaining behind gives -8.
            var dot = Vector3.Dot(transform.forward, target) < 0 ? -1f : 1f;
            distanceToTarget = agent.remainingDistance * dot;
        }
    }

    public void UpdateSteering ()
    {
        foreach (var corner in agent.path.corners)
        {
            Debug.DrawRay(corner, Vector3.up, Color.yellow);
        }
        float idealAngle;
        // Within wheelExtent of the target the current angle is held, so the wheels don't swing on
        // arrival.
        if (Mathf.Abs(distanceToTarget) < wheelExtent)
        {
            idealAngle = steeringAngle;
        }
        else
        {
            var targetDir = GetHeading();
            if (driveDirection > 0)
            {
                idealAngle = Mathf.Min(Vector3.Angle(transform.forward, targetDir), maxSteeringAngle);
            }
            else
            {
                // In reverse, the angle is measured from the cart's backward direction.
                idealAngle = Mathf.Min(Vector3.Angle(-transform.forward, targetDir), maxSteeringAngle);
            }
            // Vector3.Angle is unsigned, so the side of the heading relative to right supplies the
            // sign: negative to the left.
            idealAngle = idealAngle * (Vector3.Dot(transform.right, targetDir) < 0 ? -1 : 1);
        }
        // At most twice maxSteeringAngle degrees per second, so going from full left lock to full
        // right lock takes one second.
        idealSteeringAngle = Mathf.MoveTowards(idealSteeringAngle, idealAngle, Time.fixedDeltaTime * maxSteeringAngle * 2);
        // SmoothDamp then eases the angle toward that value over about 0.25 seconds, with no speed
        // cap.
        steeringAngle = Mathf.SmoothDamp(steeringAngle, idealSteeringAngle, ref steeringVelocity, 0.25f, float.PositiveInfinity, Time.fixedDeltaTime);
    }

    public void UpdateSpeed ()
    {
        float idealAccelerationVelocity = 0;

        // Restrict top speed based on steering angle
        var steeringFactor = Mathf.Abs(steeringAngle) / maxSteeringAngle;
        // For example, half lock with maxSpeed 10 caps speed at 8.75.
        var steeringMaxSpeed = Mathf.Lerp(maxSpeed, maxSpeed * 0.75f, steeringFactor);

        // Calculate distance to target, unsigned when driving forward beyond the wheel extent
        var d = distanceToTarget;
        if (driveDirection > 0 && Mathf.Abs(distanceToTarget) > wheelExtent)
        {
            d = Mathf.Abs(d);
        }

        // Stops outright when both the remaining distance and the speed are under minSpeed.
        if (Mathf.Abs(d) < minSpeed && Mathf.Abs(speed) < minSpeed)
        {
            // Come to a complete stop within minimum speed
            idling = true;
            speed = 0;
            idealAccelerationVelocity = 0;
        }
        else
        {
            idling = false;
            var _acceleration = acceleration;
            // Simulates braking. f starts at the speed signed toward the target and drops by one
            // acceleration per iteration while d drops by f. The loop ends when f reaches
            // stoppingDistance, when d changes sign, or after seven iterations. For example, with
            // speed 4, acceleration 1 and d 5: d goes to 2, then 0, then -1 and stops, so the cart
            // brakes.
            var accelerationSign = distanceToTarget < 0 ? -1 : 1;
            var f = accelerationSign * Mathf.Abs(speed);
            var delta = accelerationSign * _acceleration;
            var c = 0;
            while (Mathf.Abs(f) > stoppingDistance)
            {
                f -= delta;
                var ldS = d < 0 ? -1 : 1;
                d = d - f;
                var ndS = d < 0 ? -1 : 1;
                if (ldS * ndS < 0) break;
                if (c++ > 5) break;
            }
            // Bang-bang control: full acceleration toward whichever side of the current speed the
            // leftover d lies on.
            var targetSpeedDelta = d - speed;
            targetSpeedDelta = targetSpeedDelta < 0 ? -1 : 1;
            targetSpeedDelta *= _acceleration;
            idealAccelerationVelocity = targetSpeedDelta;
            speed += targetSpeedDelta * Time.fixedDeltaTime;
            // Clamped to the steering-reduced top speed in both directions.
            if (speed > steeringMaxSpeed) speed = steeringMaxSpeed;
            if (speed < -steeringMaxSpeed) speed = -steeringMaxSpeed;
        }
        accelerationVelocity = Mathf.MoveTowards(accelerationVelocity, idealAccelerationVelocity, Time.fixedDeltaTime * 4);
    }

    public void UpdateDrive ()
    {
        var ackermannDistance = wheelExtent * 2f;
        var distance = speed * Time.fixedDeltaTime;
        // c is how far the front axle moves along the steered direction so that the axles stay
        // exactly 2×wheelExtent (L) apart after the back axle moves d straight ahead. Solving
        // |(L−d)·forward + c·dir|² = L² gives c² + 2ac − b = 0. With zero steering, a = L − d and
        // c = d.
        var a = (ackermannDistance - distance) * Mathf.Cos(steeringAngle * Mathf.Deg2Rad);
        var b = distance * (2 * ackermannDistance - distance);
        var c = Mathf.Sqrt(a * a + b) - a;
        // The cart's forward turned by the steering angle about world up.
        var deltaFwd = Quaternion.LookRotation(transform.forward) * Quaternion.Euler(0, steeringAngle, 0) * Vector3.forward;
        var backPos = transform.position - transform.forward * (wheelExtent - distance);
        var frontPos = transform.position + transform.forward * wheelExtent + deltaFwd * c;        
        // The new centre lies midway between the axles, and the new forward points from the back
        // axle to the front.
        var drivePos = (frontPos + backPos) / 2;
        Vector3 forward;
        
        // An idle cart isn't moved, but its wheels, body and steering wheel are still posed below.
        if (!idling)
        {
            var sign = speed < 0 ? -1 : 1;
            // Signed by the direction of speed, so the wheels spin backward when reversing.
            travelDistance += Vector3.Distance(drivePos, transform.position) * sign;
            backWheelLeftTravelDistance += Vector3.Distance(backWheelLeftLastPos, backWheelLeft.position) * sign;
            backWheelRightTravelDistance += Vector3.Distance(backWheelRightLastPos, backWheelRight.position) * sign;
            backWheelLeftLastPos = backWheelLeft.position;
            backWheelRightLastPos = backWheelRight.position;
            transform.position = drivePos;
            transform.forward = forward = (frontPos - backPos).normalized;
        }

        // Degrees equal distance divided by circumference, times 360. With radius 0.5 the
        // circumference is about 3.14, so 1.57 travelled gives 180 degrees.
        var frontWheelRotation = travelDistance / wheelCircumference * 360;
        var leftWheelRotation = backWheelLeftTravelDistance / wheelCircumference * 360;
        var rightWheelRotation = backWheelRightTravelDistance / wheelCircumference * 360;
        frontWheelLeft.localEulerAngles = frontWheelRight.localEulerAngles = new Vector3(frontWheelRotation, steeringAngle, 0);
        backWheelLeft.localEulerAngles = new Vector3(leftWheelRotation, 0, 0);
        backWheelRight.localEulerAngles = new Vector3(rightWheelRotation, 0, 0);

        // Roughly -1 to 1, since accelerationVelocity eases toward plus or minus acceleration, or
        // 0.
        var targetBodyPitchNormal = accelerationVelocity / acceleration;

        // 1 when stopped, falling to 0 at 80% of maxSpeed and above. Pitch vanishes at those
        // speeds.
        var slowdownFactor = 1 - Mathf.Clamp01(Mathf.Abs(speed) / (maxSpeed * 0.8f));
        bodyPitchTarget = slowdownFactor * Lerp.Linear(1f, 0.0f, slowdownFactor, 0.8f, 0.2f) * targetBodyPitchNormal;
        // A damped spring integrated with step springTimescale: velocity gains −springFactor times
        // the offset, is scaled down by damping, then moves the pitch.
        bodyPitchVelocity = bodyPitchVelocity + (-springFactor * (bodyPitch - bodyPitchTarget) * springTimescale);
        bodyPitchVelocity *= 1.0f - (1.0f - springDamping) * springTimescale;
        bodyPitch += bodyPitchVelocity * springTimescale;

        // Reaches 5 degrees of roll at full lock and top speed, after the ×5 below.
        var targetBodyRoll = -(steeringAngle / maxSteeringAngle) * (Mathf.Abs(speed) / maxSpeed);
        body.localEulerAngles = new Vector3(-bodyPitch * 2f, targetBodyRoll * 5, 0);

        wheelRotation = (steeringAngle / maxSteeringAngle) * steeringWheelFactor;
        steeringWheel.localEulerAngles = new Vector3(0, 0, wheelRotation);
    }

    public void UpdateSurface ()
    {
        // Resets the wheels to their rest layout before probing, so the previous step's ground
        // offsets don't build up.
        frontWheelLeft.localPosition = new Vector3(-axleExtent, wheelRadius, wheelExtent);
        frontWheelRight.localPosition = new Vector3(axleExtent, wheelRadius, wheelExtent);
        backWheelLeft.localPosition = new Vector3(-axleExtent, wheelRadius, -wheelExtent);
        backWheelRight.localPosition = new Vector3(axleExtent, wheelRadius, -wheelExtent);
        var frontWheelLeftPos = frontWheelLeft.position;
        var frontWheelRightPos = frontWheelRight.position;
        var backWheelLeftPos = backWheelLeft.position;
        var backWheelRightPos = backWheelRight.position;
        RaycastHit hit;
        // Rays cast down the cart's own up axis against layer 13 only. A wheel whose ray hits
        // nothing keeps its rest height.
        if (Physics.Raycast(frontWheelLeftPos, -transform.up, out hit, Mathf.Infinity, 1 << 13))
            frontWheelLeftPos.y = hit.point.y;
        if (Physics.Raycast(frontWheelRightPos, -transform.up, out hit, Mathf.Infinity, 1 << 13))
            frontWheelRightPos.y = hit.point.y;
        if (Physics.Raycast(backWheelLeftPos, -transform.up, out hit, Mathf.Infinity, 1 << 13))
            backWheelLeftPos.y = hit.point.y;
        if (Physics.Raycast(backWheelRightPos, -transform.up, out hit, Mathf.Infinity, 1 << 13))
            backWheelRightPos.y = hit.point.y;

        var basePos2 = (frontWheelLeftPos + frontWheelRightPos + backWheelLeftPos + backWheelRightPos) / 4;
        // Averages the normals of the two triangles that split the wheel quad, so one raised wheel
        // tilts the cart only partly.
        var normal = ((
            Vector3.Cross(frontWheelLeftPos - frontWheelRightPos, frontWheelRightPos - backWheelRightPos) +
            Vector3.Cross(backWheelRightPos - backWheelLeftPos, backWheelLeftPos - frontWheelLeftPos)
        ) / 2).normalized;
        var forward = ((frontWheelLeftPos - backWheelLeftPos + (frontWheelRightPos - backWheelRightPos)) / 2).normalized;
        var pos = transform.position;
        // Only the height comes from the ground; the horizontal position stays as the drive step
        // left it.
        pos.y = basePos2.y;
        transform.position = pos;
        transform.rotation = Quaternion.LookRotation(forward, normal);

        // Lifts each wheel by its radius along the ground normal and adds the horizontal gap
        // between the cart centre and the contact average.
        var extensionOffset = normal * wheelRadius + (transform.position - basePos2);
        frontWheelLeft.position = frontWheelLeftPos + extensionOffset;
        frontWheelRight.position = frontWheelRightPos + extensionOffset;
        backWheelLeft.position = backWheelLeftPos + extensionOffset;
        backWheelRight.position = backWheelRightPos + extensionOffset;

        var suspensionSpringConstant = 0.1f;
        var suspensionDampingRatio = 0.9f;

        var suspensionTimescale = 0.5f;
        var _sN = suspensionNormal;
        var _sNV = suspensionNormalVelocity;
        // The same spring form as the body pitch, with fixed constants, applied to each axis
        // separately.
        _sNV.x = (_sNV.x + -suspensionSpringConstant * (_sN.x - normal.x) * suspensionTimescale) * (1 - (1 - suspensionDampingRatio) * suspensionTimescale);
        _sNV.y = (_sNV.y + -suspensionSpringConstant * (_sN.y - normal.y) * suspensionTimescale) * (1 - (1 - suspensionDampingRatio) * suspensionTimescale);
        _sNV.z = (_sNV.z + -suspensionSpringConstant * (_sN.z - normal.z) * suspensionTimescale) * (1 - (1 - suspensionDampingRatio) * suspensionTimescale);
        suspensionNormalVelocity = _sNV;
        suspensionNormal += suspensionNormalVelocity * suspensionTimescale;
        // Converted into the suspension parent's space, so its x and y tilt the suspension, scaled
        // by suspensionFactor.
        var n = suspension.parent.InverseTransformDirection(suspensionNormal);
        suspension.localEulerAngles = new Vector3(-n.y * suspensionFactor, n.x * suspensionFactor, 0);

        Debug.DrawRay(transform.position, suspensionNormal * 5f, Color.green);
    }

    public Vector3 Deblind (Vector3 p)
    {
        // A point inside either turning circle is pushed radially out to 0.1 beyond its edge. With
        // turnRadius 2, a point 1 from a centre ends up 2.1 from it. A point exactly at a centre
        // stays put, since normalizing a zero vector gives zero.
        var rightPoint = transform.position - transform.right * turnRadius;
        var leftPoint = transform.position + transform.right * turnRadius;
        if (Vector3.Distance(rightPoint, p) < turnRadius)
            p = rightPoint + (p - rightPoint).normalized * (turnRadius + 0.1f);
        if (Vector3.Distance(leftPoint, p) < turnRadius)
            p = leftPoint + (p - leftPoint).normalized * (turnRadius + 0.1f);
        return p;
    }

    public bool InBlindSpot (Vector3 p)
    {
        var rightPoint = transform.position - transform.right * turnRadius;
        var leftPoint = transform.position + transform.right * turnRadius;
        // The same circles and test as UpdateTarget and Deblind.
        return Vector3.Distance(rightPoint, p) < turnRadius || Vector3.Distance(leftPoint, p) < turnRadius;
    }

    public Vector3 GetHeading ()
    {
        var pos = transform.position;
        var target = (targetPosition - pos).normalized;
        // The spline tangent at parameter 1 / corner count, for example 0.25 with four corners.
        var splinePosition = spline.Tangent(1 / (float)agent.path.corners.Length);
        // When the spline tangent diverges by more than 30 degrees, the straight direction to the
        // target is used instead.
        if (Vector3.Angle(target, splinePosition) > 30)
        {
            return target;
        }
        return splinePosition;
    }
}
