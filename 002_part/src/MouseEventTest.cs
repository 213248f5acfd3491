/*
 * Logs cursor down, up and button-style release with the object's name; while dragged, draws a
 * one-unit upward debug line; enter, over and exit do nothing.
 */
using UnityEngine;

public class MouseEventTest : MonoBehaviour {
	public void OnCursorEnter()
	{
	}
	public void OnCursorOver()
	{
	}
	public void OnCursorExit()
	{
	}
	public void OnCursorDown()
	{
		Debug.Log(gameObject.name + " OnCursorDown");
	}
	public void OnCursorUp()
	{
		Debug.Log(gameObject.name + " OnCursorUp");
	}
	
	public void OnCursorUpAsButton()
	{
		Debug.Log(gameObject.name + " OnCursorUpAsButton");
	}
	
	public void OnCursorDrag()
	{
		Debug.DrawLine(transform.position, transform.position + Vector3.up);
	}
}
