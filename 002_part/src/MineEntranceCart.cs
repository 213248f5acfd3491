/*
 * Plays the cart's "MineEntranceCart" clip when Enter is called and keeps bandPosition on the
 * child named Cart. PauseCart and ResumeCart only change the clip speed, so the clip holds its
 * time while paused.
 */
using UnityEngine;

public class MineEntranceCart : MonoBehaviour
{
	public static MineEntranceCart main;

	public Transform bandPosition;

	protected Transform cart;
	
	public void Start()
	{
		if(!main) {
			main = this;
		}
		
		cart = transform.Find("Cart");
	}
	
	public void LateUpdate()
	{
		// Runs in LateUpdate, after animation has been applied, so the copied position is this
		// frame's.
		bandPosition.position = cart.position;
	}
	
	public void Enter()
	{
		animation.Play("MineEntranceCart");
	}
	
	public void PauseCart()
	{
		animation["MineEntranceCart"].speed = 0.0f;
	}
	
	public void ResumeCart()
	{
		animation["MineEntranceCart"].speed = 1.0f;
	}
}
