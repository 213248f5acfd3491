/*
 * Singleton that decides where the audience looks. It sets interruptPoi to the barfly when the
 * sightline stays turned away too long, and flags the main point of interest idle when its
 * averaged speed stays low.
 */
using UnityEngine;

public class LowerDepthsRiftAudience : MonoBehaviour
{
  public static LowerDepthsRiftAudience main;

  public Transform mainPoi;
  public Transform[] auxPoi;
  public Transform barflyPoi;

  [HideInInspector]
  public Transform interruptPoi;

  [HideInInspector]
  public bool isMainPoiIdle;

  protected Vector3 mainPoiLastPosition;
  protected Vector3 mainPoiLastEulers;

  protected float mainPoiSampleTimeout;
  protected float[] mainPoiSpeed;
  protected int mainPoiSpeedCursor;

  protected float mainPoiIdleTime;

  protected float barflyPeekTime;

  public void Awake ()
  {
    if( !main )
      main = this;
  }

  public void Start ()
  {
    mainPoiSpeed = new float[ 16 ];

    mainPoiLastPosition = mainPoi.position;
    mainPoiLastEulers = mainPoi.localEulerAngles;
  }

  public void Update ()
  {
    Vector3 direction = RiftSightline.main.ray.direction;
    direction.y = 0;
    direction.Normalize();

    // Angle from -Z divided by 180, so 0 to 1; below 0.65 (within 117 degrees) the peek timer
    // resets, so the barfly interrupt comes only after more than 8 s looking farther round.
    float delta = Vector3.Angle( direction, -Vector3.forward ) / 180f;

    if( delta < 0.65f )
      barflyPeekTime = 0;

		else
		  barflyPeekTime += Time.deltaTime;

		if ( barflyPeekTime > 8f )
		  interruptPoi = barflyPoi;

    else
      interruptPoi = null;
    
    mainPoiIdleTime += Time.deltaTime;
    mainPoiSampleTimeout += Time.deltaTime;
    
    if( mainPoiSampleTimeout > 0.25f )
    {
      // Every quarter second this stores the last frame's speed in a 16-slot ring. The average
      // counts all 16 slots, unfilled zeros included. An average above 0.5 resets idle time, so
      // idle means a full second without that.
      mainPoiSpeed[ mainPoiSpeedCursor++ ] = Vector3.Distance( mainPoi.position, mainPoiLastPosition ) / Time.deltaTime;
      mainPoiSpeedCursor = mainPoiSpeedCursor % 16;
      mainPoiSampleTimeout = 0;
    }
    
    float speed = 0;
    
    for( int i = 0; i < 16; i ++ )
      speed += mainPoiSpeed[ i ];
    
    speed /= 16f;
    
    if( speed > 0.5f )
      mainPoiIdleTime = 0;
    
    isMainPoiIdle = mainPoiIdleTime > 1f;
    
    mainPoiLastPosition = mainPoi.position;
    mainPoiLastEulers = mainPoi.localEulerAngles;
  }
}
