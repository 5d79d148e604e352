/*
 * Button labelled with the "Clear" string resource. On hover it takes its enter state with
 * full-white text, when the pointer leaves it returns to normal with dimmed text, and clicks go to
 * a handler set through a write-only property.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class HistoryCleanBtn : AudioComponent
{
	public System.Action OnClickHandler
	{
		set
		{
			this.onClickHandler = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.text.text = StringResource.Get("Clear");
		// Dimmed colour is white with its alpha multiplied by dw.
		this.noHoverColor = new Color(Color.white.r, Color.white.g, Color.white.b, this.dw * Color.white.a);
	}

	protected override void OnClick()
	{
		base.OnClick();
		if (this.onClickHandler != null)
		{
			this.onClickHandler();
		}
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		this.EnterState();
		this.text.color = Color.white;
	}

	protected override void OnExit()
	{
		base.OnExit();
		this.NormalState();
		this.text.color = this.noHoverColor;
	}

	public Text text;

	private Color noHoverColor;

	private System.Action onClickHandler;

	private readonly float moveZ = -20f;
}
