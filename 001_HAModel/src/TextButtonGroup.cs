/*
 * Builds a vertical or horizontal menu of TextButtons from an array of data and keeps one of them
 * selected. SetData hides the old children, clones the template once per entry at evenly spaced
 * positions, and wires every clone's click to the group. A click or SelectAtIndex returns the
 * previous choice to normal, selects the new one and passes its UserData to the caller's callback.
 * The selected index is the only state shared between these paths.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

//文本按钮适合菜单界面

//文本按钮列表数据
public class TextButtonGroupData
{
    /// <summary>
    /// One button is created per element, in array order.
    /// </summary>
    public TextButtonData[] TextButtonDataList { get; set; }
    /// <summary>
    /// Receives the selected button's Data.UserData, not the button itself.
    /// </summary>
    public Action<object> OnTextButtonClick { get; set; }
}

public class TextButtonGroup : ComponentBase
{
    [SerializeField] private GameObject textButtonTemplatePrefab;
    [SerializeField] private Vector3 firstTextButtonPosition;
    [SerializeField] private Vector3 textButtonPostionDelta;

    private TextButtonGroupData data;
    private TextButton[] textButtonList;

    /// <summary>
    /// Stays -1 until the first non-null list arrives, so SelectAtIndex rejects every index before
    /// then.
    /// </summary>
    private int size = -1;
    /// <summary>
    /// Index of the selected button in textButtonList, or -1 when none is selected.
    /// </summary>
    private int currentHoverdTextButtonIndex = -1;

    public void SetData(TextButtonGroupData data)
    {
        this.data = data;
        UpdateTextButtonGroup();
    }
    
    /// <summary>
    /// Selects a button without a click; the previous one snaps back instead of tweening.
    /// </summary>
    public void SelectAtIndex(int index)
    {
        if (index < 0 || index >= size)
        {
            VRLogger.LogError("TextButtonGroup ToHoverAtIndex out of range index["+index+"]");
            return;
        }

        if (currentHoverdTextButtonIndex != -1)
        {
            textButtonList[currentHoverdTextButtonIndex].ToNormal();
        }

        currentHoverdTextButtonIndex = index;
        textButtonList[currentHoverdTextButtonIndex].Select();
        if (data.OnTextButtonClick != null)
        {
            data.OnTextButtonClick(textButtonList[currentHoverdTextButtonIndex].Data.UserData);
        }
    }

    private void UpdateTextButtonGroup()
    {
        // Old buttons are hidden, not destroyed, and the new ones are added as further children.
        Clean();
        currentHoverdTextButtonIndex = -1;
        if (data != null && data.TextButtonDataList != null)
        {
            size = data.TextButtonDataList.Length;
            textButtonList = new TextButton[size];
            for (int i = 0; i < size; i++)
            {
                GameObject textButtonGo = Instantiate(textButtonTemplatePrefab, transform);
                // Example: a first position of (0,0,0) and a delta of (0,-10,0) put the third
                // button (i = 2) at (0,-20,0).
                textButtonGo.transform.localPosition = firstTextButtonPosition + textButtonPostionDelta * i;
                textButtonGo.transform.localEulerAngles = Vector3.zero;
                textButtonGo.transform.localScale = Vector3.one;
                textButtonGo.SetActive(true);
                textButtonList[i] = textButtonGo.GetComponent<TextButton>();
                // Init must run here, after the position is set, because it records that position
                // as the button's rest point.
                textButtonList[i].Init();
                textButtonList[i].SetData(data.TextButtonDataList[i]);
                textButtonList[i].OnClickHandler = OnClickHandler;
            }
        }
        else
        {
            VRLogger.Log("Clean text button group");
        }
    }

    private void CleanTextButtonList()
    {
        if (textButtonList != null)
        {
            for (int i = 0; i < textButtonList.Length; i++)
            {
                Destroy(textButtonList[i]);
                textButtonList[i] = null;
            }

            textButtonList = null;
        }
    }

    private void OnClickHandler(object textButton)
    {
        TextButton textBtn = textButton as TextButton;
        //高亮选中项
        if (currentHoverdTextButtonIndex != -1)
        {
            // The previous selection tweens back before the new index is looked up.
            textButtonList[currentHoverdTextButtonIndex].ToNormalTween();
        }

        for (int i = 0; i < textButtonList.Length; i++)
        {
            // Matched by reference; if the sender is not in the list, the old index stays.
            if (textButtonList[i] == textBtn)
            {
                currentHoverdTextButtonIndex = i;
                break;
            }
        }

        // Select sets isSelected, so further clicks on this button are ignored until it is reset.
        textBtn.Select();
        if (data.OnTextButtonClick != null)
        {
            data.OnTextButtonClick(textBtn.Data.UserData);
        }
    }

    private void Clean()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    
    public void BlockInterac(bool flag)
    {
        if (textButtonList != null&&textButtonList.Length>0)
        {
            for (int i = 0; i < textButtonList.Length; i++)
            {
                textButtonList[i].BlockInterac(flag);
            }
        }
    }

    public void ResetText()
    {
        if (textButtonList != null && textButtonList.Length >0)
        {
            for (int i = 0; i < textButtonList.Length; i++)
            {
                // Snaps every button to normal; currentHoverdTextButtonIndex keeps its value.
                textButtonList[i].ToNormal();
            }
        }
    }
}
