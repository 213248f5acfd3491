/*
 * While the player stands in the trigger, a random 30 to 60 second countdown runs. Each time it
 * reaches zero, the foreground figure's clip is set to half speed and a new countdown is drawn.
 * The figure's own halfway and end handlers then stop the clip again.
 */
using UnityEngine;

public class MarquezFarmForegroundFigureTrigger : MonoBehaviour
{
	protected AnimationState anim;
	protected bool havePlayer;
	protected float timeout;
	protected Transform weaverBody;

	public void Start ()
	{
		anim = transform.Find("/ForegroundFigure").animation["MarquezFarmForegroundFigure"];
		anim.speed = 0f;
		anim.weight = 1f;
		anim.enabled = true;
		weaverBody = transform.Find("/ForegroundFigure/WeaverBody");
	}
	
	public void Update ()
	{
		if (havePlayer)
		{
			// MoveTowards clamps at 0, so the exact equality test below does become true.
			timeout = Mathf.MoveTowards(timeout, 0f, Time.deltaTime);
			if (timeout == 0f)
			{
				anim.speed = 0.5f;
				timeout = Mathf.Lerp(30f, 60f, Random.value);
			}
		}
	}

	public void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player")
		{
			havePlayer = true;
			weaverBody.renderer.enabled = true;
			timeout = Mathf.Lerp(30f, 60f, Random.value);
		}
	}

	public void OnTriggerExit (Collider other)
	{
		if (other.tag == "Player")
		{
			havePlayer = false;
			weaverBody.renderer.enabled = true;
		}
	}
}
