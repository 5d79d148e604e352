/*
 * Runs base click handling, then invokes OnClickHandle if one is assigned.
 */
using System;

public class HistoryDeleteBtn : PointerHandlerComponentBase
{
	public Action OnClickHandle;

	protected override void OnClick()
	{
		base.OnClick();
		if (this.OnClickHandle != null)
		{
			this.OnClickHandle();
		}
	}
}
