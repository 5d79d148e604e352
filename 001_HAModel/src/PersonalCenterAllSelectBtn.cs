/*
 * Two-state select-all toggle. Each click swaps between AllSelect and CancelAllSelect, changing
 * both the caption key and the icon sprite; both sprites are loaded once in Awake. Awake and every
 * OnEnable reset the toggle to AllSelect, so the button shows select-all each time it is enabled.
 */
using UnityEngine;


public class PersonalCenterAllSelectBtn : HoverTextButtonCom
{
    private Sprite allSelectImg;

    private Sprite noSelectImg;

    private string TAG = "[PersonalCenterAllSelectBtn]:";

    [SerializeField]
    private PersonalCenterSelectBtnType curSelectType;

    public PersonalCenterSelectBtnType CurSelectType
    {
        get
        {
            return curSelectType;
        }

        set
        {
            // A value that differs from the current state flips the toggle to the other state
            // through UpdateSelectBtnState. The assigned value itself is not stored; the result
            // follows the toggle.
            if (curSelectType != value)
            {
                UpdateSelectBtnState();
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        allSelectImg = AssetsMgr.Instance.GetSprite(AssetsMgr.Instance.PersonalCenterAllSelectBtn);
        noSelectImg = AssetsMgr.Instance.GetSprite(AssetsMgr.Instance.PersonalCenterCancelAllSelectBtn);
        ChangeToAllSelect();
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Runs after base.OnClick, so the click callback fires before the label flips.
        UpdateSelectBtnState();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ChangeToAllSelect();
    }

    private void UpdateSelectBtnState()
    {
        if (curSelectType == PersonalCenterSelectBtnType.AllSelect)
        {
            ChangeToNoSelect();
        }
        else
        {
            ChangeToAllSelect();
        }
    }

    private void ChangeToAllSelect()
    {
        curSelectType = PersonalCenterSelectBtnType.AllSelect;
        textCom.text = StringResource.Get("AllSelect");
        imgCom.sprite = allSelectImg;
    }

    private void ChangeToNoSelect()
    {
        curSelectType = PersonalCenterSelectBtnType.CancelAllSelect;
        textCom.text = StringResource.Get("CancelAllSelect");
        imgCom.sprite = noSelectImg;
    }
}
