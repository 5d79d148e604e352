/*
 * When clicked, passes its button type to the UserProtocolScrollBar found on its parent or the
 * parent's children, without calling the base click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowUserProtocolBtn : NoticePanel
{
    public ClickBtnType mClickBtn;
    protected override void OnClick()
    {
        transform.parent.GetComponentInChildren<UserProtocolScrollBar>().ClickBtn(mClickBtn);
    }
}
