/*
 * LowerDepthsRiftAttn maps character names to their point-of-interest components. Look aims one
 * character's point of interest at another character's focus, or clears it when target is null.
 */
using UnityEngine;

public class LowerDepthsRiftAct : MonoBehaviour
{
  void Start ()
  {
  }
}

[System.Serializable]

public class LowerDepthsRiftAttnChar
{
  public string name;
  public CharacterPointOfInterest poi;
  public Transform focus;
}

public class LowerDepthsRiftAttn : MonoBehaviour
{
  public static LowerDepthsRiftAttn main;

  public LowerDepthsRiftAttnChar[] characters;

  protected System.Collections.Generic.Dictionary<string, LowerDepthsRiftAttnChar> lookup;

  public void Awake ()
  {
    if( !main )
      main = this;
  }

  public void Start ()
  {
    // Built in Start, so Look needs Start to have run; Dictionary.Add throws on a repeated name,
    // and the indexer in Look throws on an unknown one.
    lookup = new System.Collections.Generic.Dictionary<string, LowerDepthsRiftAttnChar>();

    foreach( LowerDepthsRiftAttnChar attnChar in characters )
      lookup.Add( attnChar.name, attnChar );
  }

  public void Look ( string name, string target = null )
  {
    if( target == null )
      lookup[ name ].poi.poi = null;

    else
      lookup[ name ].poi.poi = lookup[ target ].focus;
  }
}
