/*
 * Page item that shows the localized string named by its data's ItemData and takes over the data's
 * click handler. It returns to the normal state on exit and when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TextButtonItem : PageItem {
	public Text text;

	public override void SetData(PageItemData data) {
		base.SetData(data);
		if (data != null) {
			this.OnClickHandler = data.OnClickHandler;
			this.text.text = StringResource.Get(data.ItemData as string);
		}
	}

	protected override void OnClick() {
		base.OnClick();
	}

	protected override void OnEnter() {
		base.OnEnter();
		this.EnterState();
	}

	protected override void OnExit() {
		base.OnExit();
		this.NormalState();
	}

	public virtual void SetSelected(bool fireEvnt) {
		// Only fires the handler when asked; no visual state is changed.
		if (fireEvnt && this.OnClickHandler != null) {
			this.OnClickHandler(this, this.Data);
		}
	}

	protected override void OnDisable() {
		base.OnDisable();
		this.OnExit();
	}
}
