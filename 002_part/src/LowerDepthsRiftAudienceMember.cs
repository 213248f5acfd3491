/*
 * Each frame picks what this audience member looks at: the interrupt target first, then the main
 * point of interest unless ignored or idle. Otherwise it uses a random local target, or a shared
 * aux target if there are none, re-drawn after a random wait.
 */
using UnityEngine;

public class LowerDepthsRiftAudienceMember : MonoBehaviour
{
  public bool ignoreMainPoi;

  public float attentionSpeed = 1f;
  public Transform[] localPoi;

  protected float poiTimeout;
  protected CharacterPointOfInterest poi;

  public void Start ()
  {
    poi = GetComponent<CharacterPointOfInterest>();
  }
  
	public void Update ()
	{
	  if( LowerDepthsRiftAudience.main.interruptPoi != null )
	    poi.poi = LowerDepthsRiftAudience.main.interruptPoi;

    else if( !ignoreMainPoi && !LowerDepthsRiftAudience.main.isMainPoiIdle )
	    poi.poi = LowerDepthsRiftAudience.main.mainPoi;
	   
	  else
    {
      poiTimeout = Mathf.MoveTowards( poiTimeout, 0, Time.deltaTime );
    
      if( poiTimeout == 0 )
      {
        // The wait spans 3 to 6 s divided by attentionSpeed, e.g. 1.5 to 3 s at 2; poiTimeout
        // starts at zero, so the first pick is immediate.
        poiTimeout = Mathf.Lerp( 3f / attentionSpeed, 6f / attentionSpeed, Random.value );
      
        if( localPoi.Length > 0 )
          poi.poi = localPoi[ (int)( Random.value * localPoi.Length ) ];

        else
          poi.poi = LowerDepthsRiftAudience.main.auxPoi[ (int)( Random.value * LowerDepthsRiftAudience.main.auxPoi.Length ) ];
      }
    }
  }
}
