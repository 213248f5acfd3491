/*
 * Singleton on-screen label whose visibility combines two fades: alpha follows ShowLabel and
 * HideLabel, and suppressAlpha follows Suppress and Unsuppress and is subtracted from one. Update
 * writes their product to the text and box materials and resizes the box to fit the text.
 */
using UnityEngine;

public class JulianOverworldLabel : MonoBehaviour
{
	public static JulianOverworldLabel main;
	
	public GUIText labelText;
	public Transform labelBox;

	[HideInInspector]
	public string text;

	protected float alpha;
	protected float targetAlpha;
	protected float suppressAlpha;
	protected float suppressAlphaTarget;
	
	public void Awake ()
	{
		if ( !main )
			main = this;
	}
	
	public void Update ()
	{
		// Fades in at 2 per second and out at 1, so a full show takes 0.5 s and a full hide 1 s.
		alpha = Mathf.MoveTowards( alpha, targetAlpha, Time.deltaTime * ( targetAlpha > 0f ? 2 : 1 ) );
		suppressAlpha = Mathf.MoveTowards( suppressAlpha, suppressAlphaTarget, Time.deltaTime * 2 );

		float alphaAlpha = 1f - suppressAlpha;
		labelText.material.SetFloat( "_Alpha", alpha * alphaAlpha );
		labelBox.renderer.material.SetFloat( "_Alpha", alpha * alphaAlpha );
		
		Rect r = labelText.GetScreenRect();

		// The box covers the text's pixel rect plus 20 by 10 pixels, as a fraction of screen size
		// halved; 200 px of text on a 1000 px screen gives (220 / 1000) / 2 = 0.11.
		labelBox.localScale = new Vector3( ( r.width + 20 ) / Camera.main.pixelWidth / 2, ( r.height + 10 ) / Camera.main.pixelHeight / 2, 0 );
		labelBox.localPosition = new Vector3( 0, 1f / Camera.main.pixelHeight * 5, 0 );
	}
	
	public void ShowLabel ( string t, bool immediate = false )
	{
		// Repeating the current text changes nothing; HideLabel empties text so the same string
		// can be shown again later.
		if( t != text )
		{
		  text = t;
		  labelText.text = t.ToUpper();
		  
		  targetAlpha = 1f;

		  if( immediate )
		    alpha = 1f;
		}
	}
	
	public void HideLabel ( bool immediate = false )
	{
	  text = string.Empty;

	  targetAlpha = 0f;
	  
	  if( immediate )
	    alpha = 0f;
	}
	
	public void Suppress ( bool immediate = false )
	{
	  suppressAlphaTarget = 1f;

	  if( immediate )
	    suppressAlpha = 1f;
	}
	
	public void Unsuppress ( bool immediate = false )
	{
	  suppressAlphaTarget = 0f;

	  if( immediate )
	    suppressAlpha = 0f;
	}
}
