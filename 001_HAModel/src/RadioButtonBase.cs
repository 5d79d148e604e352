/*
 * One button of a radio group. Clicking an unselected button, when simple is set, shows
 * SelectedSprite and tells the group, which deselects the previous button. Hover enlarges only
 * unselected buttons to 1.15 with LocalScaleTo at 0.1, and exit or disable scales them back to 1.
 * The group links itself in its Start through SetGroup, which also reports a button already marked
 * selected in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class RadioButtonBase : AudioComponent
{


    private Image image;

    [Header("为true处于选中状态")]
    public bool selected;

    [Header("按钮图片"), SerializeField]
    private Sprite normalSprite;

    public Sprite SelectedSprite;

    public Sprite NormalSprite
    {
        get => normalSprite;

        set
        {
            normalSprite = value;

            image.sprite = value;
        }
    }

    /// <summary>
    /// When false, a click leaves the selection unchanged, and SetSelected has to be called
    /// elsewhere.
    /// </summary>
    [Header("点击即变为选中状态，不需要等返回值")]
    public bool simple = true;

    protected RadioButtonGroupBase buttonGroup;

    private readonly Vector3 hoverVector = Vector3.one * 1.15f;

    private void Reset()
    {
        image = transform.GetComponent<Image>();

        if (image.sprite != null)
        {
            NormalSprite = image.sprite;
        }

    }

    protected override void Awake()
    {
        base.Awake();

        if (image == null)
        {
            image = transform.GetComponent<Image>();
        }

        OnAwakeEvent();


    }

    protected virtual void OnAwakeEvent() { }

    protected override void OnClick()
    {
        // Clicks on the selected button are ignored entirely, including the base click handling
        // and OnClickEvent.
        if (selected) { return; }

        base.OnClick();

        if (simple)
        {
            SetSelected();
        }

        OnClickEvent();


    }

    protected override void OnEnter()
    {
        // The light manager is reset on every enter, even for the selected button.
        IntelligenceLightManager.instance.Reset(null);

        if (!selected)
        {
            base.OnEnter();
            transform.LocalScaleTo(0.1f, hoverVector);
        }

    }

    protected override void OnExit()
    {
        base.OnExit();

        ResetPos();

    }



    public virtual void InitButton()
    {
        if (image == null)
        {
            image = transform.GetComponent<Image>();
        }
    }

    public virtual void ResetPos()
    {
        transform.LocalScaleTo(0.1f, Vector3.one);
    }

    public virtual void OnClickEvent() { }

    /// <summary>
    /// Requires buttonGroup, which is assigned when the group's Start calls SetGroup.
    /// </summary>
    public void SetSelected()
    {
        selected = true;

        image.sprite = SelectedSprite;

        buttonGroup.UpdateCurrentButton(this);
    }

    public void DisSelected()
    {
        selected = false;
        image.sprite = normalSprite;
    }

    public void SetGroup(RadioButtonGroupBase group)
    {
        buttonGroup = group;
        if (selected)
        {
            buttonGroup.SetCurrentButton(this);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        OnExit();
    }
}
