/*
 * Button that shows its caption only on hover. At Awake the background and icon take their default
 * colors and the caption is hidden. Entering raises the icon to full alpha and shows the caption;
 * exiting returns it to half alpha and hides it again. A click runs the callback from
 * HoverTextButtonComData, which also supplies the caption's string key. While SetBtnCanUse(false)
 * is in force, click, enter and exit are all ignored, including the base audio handling.
 */
using UnityEngine;
using UnityEngine.UI;


public class HoverTextButtonCom : AudioComponent
{
    public Text textCom;

    public Image imgCom;
    public Image bgImg;

    protected readonly Color DEFAULT_BG_COLOR = new Color(0.16f, 0.16f, 0.18f, 0.9f);

    protected readonly Color DISABLE_ICON_COLOR = new Color(Color.white.r, Color.white.g, Color.white.b, 0.2f);

    protected readonly Color NORMAL_ICON_COLOR = new Color(Color.white.r, Color.white.g, Color.white.b, 0.5f);

    protected readonly Color HOVER_ICON_COLOR = new Color(Color.white.r, Color.white.g, Color.white.b, 1);

    private bool isDisable;

    private HoverTextButtonComData curComData;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected override void OnClick()
    {
        if (!isDisable)
        {
            base.OnClick();
            if (curComData != null)
            {
                curComData.onClickAction();
            }
        }
    }

    protected override void OnEnter()
    {
        if (!isDisable)
        {
            base.OnEnter();
            EnterState();
            imgCom.color = HOVER_ICON_COLOR;
            textCom.gameObject.SetActive(true);
        }
    }

    protected override void OnExit()
    {
        if (!isDisable)
        {
            base.OnExit();
            NormalState();
            imgCom.color = NORMAL_ICON_COLOR;
            textCom.gameObject.SetActive(false);
        }
    }

    protected override void OnDisable()
    {
        // Reuses the exit path so a button that is disabled mid-hover does not stay highlighted.
        // This is skipped if the button is marked unusable.
        OnExit();
    }

    /// <summary>
    /// Runs from Awake; data set later refreshes the caption through SetData.
    /// </summary>
    protected virtual void Init()
    {
        bgImg.color = DEFAULT_BG_COLOR;
        imgCom.color = NORMAL_ICON_COLOR;
        textCom.gameObject.SetActive(false);
        textCom.text = curComData != null ? StringResource.Get(curComData.textName) : string.Empty;
    }

    /// <summary>
    /// Stores the data and refreshes the caption.
    /// </summary>
    public virtual void SetData(HoverTextButtonComData data)
    {
        curComData = data;
        textCom.text = curComData != null ? StringResource.Get(curComData.textName) : string.Empty;
    }

    public void SetBtnCanUse(bool canUse)
    {
        // Only sets the flag; the icon color is left to callers such as ChangeDeleteState.
        isDisable = !canUse;
    }
}

public class HoverTextButtonComData
{
    public string textName;

    public System.Action onClickAction;
}
