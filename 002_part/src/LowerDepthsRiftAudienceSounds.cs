/*
 * The audience-coughs event starts a coroutine that waits 5 s, then plays coughs on random sources
 * at random 4 to 10 s gaps. The applause event plays this object's own AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LowerDepthsRiftAudienceSounds : MonoBehaviour
{

  public float coughingDuration = 15.0f;
  public List<AudioSource> coughSources;
  public List<AudioClip> coughClips;

  Queue<AudioClip> recentClips;

  void Start()
  {
    recentClips = new Queue<AudioClip>();

    EventManager.AddEventListener( "audience-coughs", () =>
      {
        StartCoroutine( DoCoughs() );
      });

    EventManager.AddEventListener( "applause", () =>
      {
        audio.Play();
      });
  }

  IEnumerator DoCoughs()
  {
    float time = 0;

    yield return new WaitForSeconds( 5.0f );

    while( time < coughingDuration )
    {
      float delay = Random.Range( 4f, 10f );

      // Gaps are counted before they pass, so with a 15 s duration, gaps of 6, 7 and 5 give three
      // coughs, the last 18 s after the first wait.
      time += delay;

      yield return new WaitForSeconds( delay );

      AudioSource coughSource = coughSources[ Random.Range( 0, coughSources.Count ) ];
      AudioClip coughClip = null;

      // Redraws until the clip is not among the up to three kept in recentClips, so coughClips
      // needs more than three distinct clips.
      while( coughClip == null || recentClips.Contains( coughClip ) )
      {
        coughClip = coughClips[ Random.Range( 0, coughClips.Count ) ];
      }

      recentClips.Enqueue( coughClip );

      if( recentClips.Count > 3 )
        recentClips.Dequeue();

      coughSource.clip = coughClip;

      coughSource.Play();
    }
  }
  


}
