/*
 * A toggle that opens the settings view when checked and closes it when unchecked; any click also
 * closes the episodes group if it is showing. Init must run before the first click so that both
 * views are set.
 */
using UnityEngine;

public class SetUpButton : CheckButtonBase
{
    private SetUpView setUpView;
    private TvSeriesEpisodesGroup anthologyView;
    private bool isLocal;

    public void Init(SetUpView setUpView, TvSeriesEpisodesGroup anthologyView, bool isLocal)
    {
        buttonChecked = false;
        if (UnCheckedSprite == null)
        {
            UnCheckedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(
                ProjectMgr.Instance.ProjectLanguageType,
                AssetsMgr.Instance.TVScreenViewVideoUISetting);
        }

        if (checkedSprite == null)
        {
            checkedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(
                ProjectMgr.Instance.ProjectLanguageType,
                AssetsMgr.Instance.TVScreenViewVideoUISetting);
        }

        // Views are taken only from the first Init that supplies them; later calls change only
        // isLocal.
        if (this.setUpView == null)
        {
            this.setUpView = setUpView;
        }
        if (this.anthologyView == null)
        {
            this.anthologyView = anthologyView;
        }
        this.isLocal = isLocal;
    }

    public void Open(bool Checked)
    {
        gameObject.SetActive(buttonChecked);
    }

    protected override void OnClickEvent()
    {
        if (buttonChecked)
        {
            setUpView.OpenView(isLocal);
        }
        else
        {
            Close();
        }
        if (anthologyView.tvSeriesBaseGroup.activeSelf) anthologyView.CloseGroupView();
    }

    public void Close()
    {
        // DisSelected resets the toggle state, so Close can be called from outside to keep the
        // button in step with the view.
        DisSelected();
        if (setUpView != null)
        {
            setUpView.Close();
        }
    }
}
