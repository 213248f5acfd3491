/*
 * Places the sibling DialogBox 2.5 units above the object named Conway once, then copies the
 * inspector width and height onto it every frame so edits show live.
 */
using UnityEngine;

public class DialogBoxTest : MonoBehaviour
{
	private DialogBox gdb;
	public float height = 0.1f;
	public float width = 0.2f;

	private void Start()
	{
		gdb = GetComponent<DialogBox>();
		GameObject conway = GameObject.Find ("Conway");
		gdb.SetPositionFromWorld(conway.transform.position + new Vector3(0, 2.5f, 0));
		gdb.Width = this.width;
		gdb.Height = this.height;
	}

	private void Update()
	{
		gdb.Width = this.width;
		gdb.Height = this.height;
	}
}
