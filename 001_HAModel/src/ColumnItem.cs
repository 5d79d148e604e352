/*
 * A column tab in a toggle list that shows the columnName entry as its label. Unlike the channel
 * tab it keeps its size and changes the background colour instead of showing or hiding it. Select
 * and hover use a 0.3-alpha background and full-alpha text, and hover also scales up and moves
 * toward AnimationToOffset on z.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColumnItem : ToggleItem
{

    protected override void OnClick()
    {
        base.OnClick();
        // After the base click handling, the exit handling runs so the clicked tab drops its hover
        // look.
        OnExit();
    }

    public override void SetUIDisplay(Dictionary<string, object> attachment)
    {
        var columnName = (string) attachment["columnName"];
        if (!string.IsNullOrEmpty(columnName))
        {
            // An empty or null name leaves whatever text the label already had.
            StringTools.SetText(ToggleNameText, columnName);
        }
    }

    //选择态 当前强制效果
    public override void SelectState()
    {
        transform.LocalScaleTo(AnimationTime, Vector3.one);

        //频道使用时显示，栏目反过来
        BgImg.color = new Color(1, 1, 1, 0.3f);

        ToggleNameText.color = new Color(1, 1, 1, 1);

        var newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.LocalPositionTo(AnimationTime, newPos);
    }

    //用于鼠标悬浮，点击态
    public override void EnterState()
    {
        transform.LocalScaleTo(AnimationTime, Vector3.one * AnimationToScale);

        BgImg.color = new Color(1, 1, 1, 0.3f);

        ToggleNameText.color = new Color(1, 1, 1, 1);

        var newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, AnimationToOffset);
        transform.LocalPositionTo(AnimationTime, newPos);
    }

    public override void NormalState()
    {
        transform.LocalScaleTo(AnimationTime, Vector3.one);
        // Background and text alpha both come from ANIM_TIME in the normal state.
        BgImg.color = new Color(1, 1, 1, ANIM_TIME);

        ToggleNameText.color = new Color(1, 1, 1, ANIM_TIME);

        var newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.LocalPositionTo(AnimationTime, newPos);
    }
}
