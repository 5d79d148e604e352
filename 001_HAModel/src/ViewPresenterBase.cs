/*
 * On the awake event, presenters fetch their model M and view V as components on the same
 * transform, storing them in mModel and mView.
 */
using UnityEngine;

public abstract class ViewPresenterBase<V, M> : ViewPresenterBase
{
    protected M mModel;
    protected V mView;

    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();

        SetViewAndModel();
    }

    protected void SetViewAndModel()
    {
        mModel = this.transform.GetComponent<M>();
        mView = this.transform.GetComponent<V>();
    }

}

public abstract class ViewPresenterBase : AllBase
{
}
