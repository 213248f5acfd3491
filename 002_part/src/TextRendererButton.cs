/*
 * Turns a TextRenderer into a clickable button whose GUITrigger, on the same object, is resized
 * every frame to cover the text. Cursor messages forwarded by the trigger set the hover and press
 * state. Update colours every layer with the hover colour or the normal text colour. A cursor-up
 * that follows a cursor-down on the button plays a click sound and runs clickAction.
 */
using UnityEngine;
using System;

public class TextRendererButton : TextRenderer
{
    public Action clickAction;

    GUITrigger guiTrigger;
    Color hoverColor;
    bool isHovering;
    bool hasClick;

    public new void Awake()
    {
        // base.Awake must run so the token map and charSize that Update relies on are set up.
        base.Awake();
        guiTrigger = GetComponent<GUITrigger>();
    }

	public void Update()
	{
		float aspect = this.charSize.x / this.charSize.y;
		guiTrigger.correctAspectRatio = false;
		guiTrigger.extents.x = this.charSize.x * this.columnWidth / Camera.main.pixelWidth / 2.0f;
		guiTrigger.extents.y = this.LineHeight * this.LineCount * aspect;
		guiTrigger.offset.x = this.LineWidth / 2.0f;
		guiTrigger.offset.y = -1.0f * guiTrigger.extents.y / 2.0f;
		
		Color targetColor;
		if(isHovering)
		{
			targetColor = hoverColor;
		}
		else
		{
			targetColor = textColor;
		}

		foreach(TextRendererLayer layer in layers)
		{
			layer.guiText.material.color = targetColor;
		}
	}

	private void OnCursorDown()
	{
		hasClick = true;
	}

	private void OnCursorUp()
	{
		if(hasClick && clickAction != null)
		{
			AudioManager.main.PlayClickSound();
			clickAction();
		}
	}

	private void OnCursorEnter()
	{
		isHovering = true;

		// The hover sound plays only when hovering changes the colour.
		if(hoverColor != textColor)
			AudioManager.main.PlayHoverSound();
	}

	private void OnCursorOver()
	{
		isHovering = true;
	}

	private void OnCursorExit()
	{
		// Leaving the button cancels a pending press, so a release elsewhere does not click.
		hasClick = false;
		isHovering = false;
	}

	public Color HoverColor
	{
		get
		{
			return hoverColor;
		}
		set
		{
			hoverColor = value;
			
			if(isHovering)
			{
				foreach(var layer in layers)
				{
					layer.guiText.material.color = hoverColor;
				}
			}
		}
	}
}
