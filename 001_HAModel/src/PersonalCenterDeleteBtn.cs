/*
 * Delete button with a count badge. ChangeDeleteState is the one entry point for the pending
 * count. A positive count shows the badge, enables the button and sets the icon to half alpha;
 * zero hides the badge, disables the button and dims the icon. The badge is moved and widened for
 * one, two, or three or more digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonalCenterDeleteBtn : HoverTextButtonCom
{
    [SerializeField]
    private GameObject numObj;

    private RectTransform numObjRectTransform;

    [SerializeField]
    private Text deleteNumTextCom;

    private int waitDeleteNum;

    private readonly Vector3 ONE_NUMBER_POS = new Vector3(25.5f, 13f, 0);

    private readonly Vector3 TWO_NUMBER_POS = new Vector3(32.3f, 13f, 0);

    private readonly Vector3 THREE_NUMBER_POS = new Vector3(37.1f, 13f, 0);

    private readonly Vector2 ONE_NUMBER_SIZE = new Vector2(55, 55);

    private readonly Vector2 TWO_NUMBER_SIZE = new Vector2(80, 55);

    private readonly Vector2 THREE_NUMBER_SIZE = new Vector2(95, 55);

    protected override void Awake()
    {
        base.Awake();
        numObj.SetActive(false);
        // Cached once so SetNumberBg can resize the badge without casting on every update.
        numObjRectTransform = numObj.transform as RectTransform;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        imgCom.color = DISABLE_ICON_COLOR;
    }

    private void UpdateNumText(int deleteNum)
    {
        waitDeleteNum = deleteNum;
        deleteNumTextCom.text = deleteNum.ToString();
        SetNumberBg(deleteNum);
    }

    public void ChangeDeleteState(int deleteNum)
    {
        numObj.SetActive(deleteNum > 0);
        SetBtnCanUse(deleteNum > 0);
        imgCom.color = deleteNum > 0 ? NORMAL_ICON_COLOR : DISABLE_ICON_COLOR;
        UpdateNumText(deleteNum);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        // Set on every hover too, so the caption is there even before SetData.
        textCom.text = StringResource.Get("Delete");
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Runs after base.OnDisable has cleared the hover state, because that exit path is skipped
        // once a count of zero marks the button unusable.
        ChangeDeleteState(0);
    }

    private void SetNumberBg(int num)
    {
        // For example, 7 or any negative value takes the one-digit layout, 42 the two-digit one,
        // and 100 and above the three-digit one at 95 wide.
        if (num < 10)
        {
            numObjRectTransform.localPosition = ONE_NUMBER_POS;
            numObjRectTransform.sizeDelta = ONE_NUMBER_SIZE;
        }
        else if (num < 100)
        {
            numObjRectTransform.localPosition = TWO_NUMBER_POS;
            numObjRectTransform.sizeDelta = TWO_NUMBER_SIZE;
        }
        else
        {
            numObjRectTransform.localPosition = THREE_NUMBER_POS;
            numObjRectTransform.sizeDelta = THREE_NUMBER_SIZE;
        }
    }
}
