/*
 * Animation-event handlers for the foreground figure clip: the halfway handler freezes it, and the
 * end handler freezes it and rewinds it to the start.
 */
using UnityEngine;

public class MarquezFarmForegroundFigure : MonoBehaviour
{
	protected AnimationState anim;

	public void Start ()
	{
		anim = animation["MarquezFarmForegroundFigure"];
	}

	public void OnStart ()
	{

	}
	
	public void OnHalfway ()
	{
		anim.speed = 0f;
	}
	
	public void OnEnd ()
	{
		anim.speed = 0f;
		anim.normalizedTime = 0f;
	}
}
