/*
 * Button that calls UserProtocolMgr.AccedeProtocol with its configured content type when clicked,
 * and switches between enter and normal visuals on hover.
 */
using UnityEngine.UI;
using UnityEngine;

public class ShowProtocolPanelButton : AudioComponent
{
    public ButtonContentType mContentType;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnClick()
    {
        base.OnClick();
        UserProtocolMgr.GetInstance().AccedeProtocol(mContentType);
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
