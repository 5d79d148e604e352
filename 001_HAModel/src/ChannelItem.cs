/*
 * A channel tab in a toggle list whose width follows its label. SetUIDisplay writes the
 * catalogName entry into the label at half alpha. After a short delay it measures the text with a
 * dynamic OS font and sizes the background, the item and the label to that width. The three state
 * methods tween scale and z-offset, and in the selected state they show the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChannelItem : ToggleItem
{
    protected override void OnClick()
    {
        base.OnClick();
        // After the base click handling, the exit handling runs so the clicked tab leaves its
        // hover look.
        OnExit();
    }

    public override void SetUIDisplay(Dictionary<string, object> attachment)
    {
        var columnName = (string) attachment["catalogName"];
        if (!string.IsNullOrEmpty(columnName))
        {
            StringTools.SetText(ToggleNameText, columnName);
            ToggleNameText.color = new Color(1, 1, 1, 0.5f);
        }
        // Cancels a pending resize from an earlier call so only the newest label is measured.
        StopAllCoroutines();
        StartCoroutine(SetItemLen());
    }

    private IEnumerator SetItemLen()
    {
        yield return new WaitForSeconds(0.1f);
        // The measured pixel width is multiplied by the label's x scale. Example: advances of 20
        // and 22 give 42, and a scale of 0.5 gives 21 for all three rects.
        var len = GetFontlen(ToggleNameText.text) * ToggleNameText.transform.localScale.x;
        BgImg.rectTransform.sizeDelta = new Vector2(len, BgImg.rectTransform.sizeDelta.y);
        GetComponent<RectTransform>().sizeDelta = new Vector2(len, GetComponent<RectTransform>().sizeDelta.y);
        ToggleNameText.rectTransform.sizeDelta = new Vector2(len, ToggleNameText.rectTransform.sizeDelta.y);
    }

    //选择态 当前强制效果
    public override void SelectState()
    {
        transform.LocalScaleTo(AnimationTime, Vector3.one);

        //频道使用时显示，栏目反过来
        BgImg.enabled = true;

        ToggleNameText.color = new Color(1, 1, 1, 1);

        var newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.LocalPositionTo(AnimationTime, newPos);
    }

    //用于鼠标悬浮，点击态
    public override void EnterState()
    {
        transform.LocalScaleTo(AnimationTime, Vector3.one * AnimationToScale);

        BgImg.enabled = false;

        ToggleNameText.color = new Color(1, 1, 1, 1);

        // Hover pushes the item toward AnimationToOffset on z; select and normal both tween z back
        // to 0.
        var newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, AnimationToOffset);
        transform.LocalPositionTo(AnimationTime, newPos);
    }

    public override void NormalState()
    {
        transform.LocalScaleTo(AnimationTime, Vector3.one);
        BgImg.enabled = false;

        ToggleNameText.color = new Color(1, 1, 1, 0.5f);

        var newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.LocalPositionTo(AnimationTime, newPos);
    }

    //计算文本在当前字体下的宽度
    public int GetFontlen(string str)
    {
        int totalLen = 0;
        // The font is built from the label's font names and size, so the result follows those
        // settings and not the text's style.
        Font font = Font.CreateDynamicFontFromOSFont(ToggleNameText.font.fontNames, ToggleNameText.fontSize);
        // Characters must be requested before GetCharacterInfo can report their metrics.
        font.RequestCharactersInTexture(str);
        for (int i = 0; i < str.Length; i++)
        {
            CharacterInfo charInfo;
            font.GetCharacterInfo(str[i], out charInfo);
            // Sums the horizontal advance of each character; an empty string gives 0.
            totalLen += charInfo.advance;
        }

        return totalLen;
    }
}
