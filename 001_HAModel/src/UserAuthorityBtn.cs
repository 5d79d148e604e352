/*
 * Agreement button. A click runs the base handling and then the OnClickAction callback if one is
 * set. Pointer enter and exit switch the button between its hover and normal looks.
 */
using System;

/// <summary>
/// 用户权限协议的 按钮
/// </summary>
public class UserAuthorityBtn : AudioComponent
{
    public Action OnClickAction;
    protected override void OnClick()
    {
        base.OnClick();
        if (OnClickAction != null)
        {
            OnClickAction();
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        EnterState();
    }

    protected override void OnExit()
    {
        base.OnExit();

        NormalState();
    }
}
