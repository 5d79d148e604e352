/*
 * Selectable page item. SetSelected optionally fires the data's click handler, then marks the
 * toggle selected and muted and shows its selected look; DeSelect undoes this. While selected, it
 * skips click handling and hover visuals. The state hooks are empty for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToggleItem : PageItem {
	public Image BgImg;
	public Text ToggleNameText;
	[HideInInspector]
	public bool IsSelected;

	public override void SetData(PageItemData data) {
		base.SetData(data);
		this.OnClickHandler = data.OnClickHandler;
		this.SetUIDisplay(data.Attachment);
	}

	protected override void OnClick() {
		if (IsSelected)
			return;
		else base.OnClick();
	}

	protected override void OnEnter() {
		base.OnEnter();
		if (IsSelected)
			return;
		else
			EnterState();
	}

	protected override void OnExit() {
		base.OnExit();
		if (!IsSelected)
			NormalState();
	}

	public virtual void SetSelected(bool fireEvnt) {
		// The handler runs before IsSelected changes, so it still sees the earlier state.
		if (fireEvnt && this.OnClickHandler != null) {
			this.OnClickHandler(this, this.Data);
		}
		IsSelected = true;
		Mute = true;
		SelectState();
	}

	public virtual void DeSelect() {

		IsSelected = false;
		Mute = false;
		NormalState();
	}

	public virtual void SetUIDisplay(Dictionary<string, object> attachment) {
	}

	public virtual void SelectState() {
	}

	public virtual void EnterState() {
	}

	public virtual void NormalState() {
	}

	public virtual void SetEnableDisable(bool isEnable) {
	}

	/// <summary>
	/// Running OnExit on disable returns a hovered, unselected toggle to NormalState.
	/// </summary>
	protected override void OnDisable() {
		OnExit();
	}
}
