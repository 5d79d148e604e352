/*
 * A text-only menu button with three looks: normal, hovered and selected. Init records the rest
 * position and derives the hover position, which must happen before any tween. Hover tweens
 * position and scale and brightens text and background. Selection holds the bright colours and
 * blocks further hover and click until ToNormal or ToNormalTween clears it. A click passes the
 * button itself to the handler set by its owner, which is expected to pick the selected one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextButton : AudioComponent
{
    [SerializeField] private Image bgImg;

    [SerializeField] private Vector3 hoveredDeltaPosition;
    [SerializeField] private Vector3 hoveredScale;
    
    /// <summary>
    /// Length in seconds of the hover-in and hover-out tweens.
    /// </summary>
    [Header("Tween")] [SerializeField] private float duration;

    //文本颜色
    [SerializeField] private Color hoveredColor = Color.white;

    private Vector3 normalPosition;

    private Vector3 hoverdPosition;

    private TextButtonData data;
    private Action<object> onClickHandler;
    private bool isSelected;
    private bool isHoverd;

    /// <summary>
    /// Used for the text and, in ToNormalTween, for the background.
    /// </summary>
    private Color normalColor = new Color(1,1,1,0.2f);
    
    private Color bgSelectColor = new Color(1,1,1,0.3f);

    private Text textComponent;


    public TextButtonData Data
    {
        get { return data; }
    }

    private Text TextComponent
    {
        get
        {
            if (textComponent == null)
            {
                // Looked up lazily and cached; BlockInterac reads the cached field directly.
                textComponent = GetComponent<Text>();
            }

            return textComponent;
        }
    }

    public Action<object> OnClickHandler
    {
        set { onClickHandler = value; }
    }

    protected override void OnClick()
    {
        if (isSelected)
        {
            // A selected button ignores clicks, so clicking the current selection does nothing.
            return;
        }

        base.OnClick();
        if (onClickHandler != null)
        {
            onClickHandler(this);
            // The button snaps back to rest without a tween, since the handler is expected to mark
            // it selected.
            transform.localPosition = normalPosition;
            transform.localScale = Vector3.one;
        }
    }

    protected override void OnEnter()
    {
        if (isSelected)
        {
            return;
        }

        base.OnEnter();
        // The flag stops repeated enter events from restarting the hover tween.
        if (!isHoverd)
        {
            transform.LocalPositionTo(duration, hoverdPosition).SetAnimCurvesType(AnimCurvesType.E);
            transform.LocalScaleTo(duration, hoveredScale).SetAnimCurvesType(AnimCurvesType.E);
            TextComponent.color = hoveredColor;
            SetBgColor(bgSelectColor);
            isHoverd = true;
        }
    }

    protected override void OnExit()
    {
        base.OnExit();
        if (isHoverd && !isSelected)
        {
            ToNormalTween();
        }
    }

    public void BlockInterac(bool flag)
    {
        // Only works after TextComponent has been read once, which Init does through ToNormal;
        // before that the call does nothing.
        if(textComponent!=null)
        {
            textComponent.raycastTarget = !flag;
        }
    }

    private void UpdateTextButton()
    {
        if (data == null)
        {
            Clean();
            return;
        }

        TextComponent.text = data.TextContent;
    }

    private void Clean()
    {
        TextComponent.text = string.Empty;
    }

    public override void Init()
    {
        normalPosition = transform.localPosition;
        hoverdPosition = normalPosition + hoveredDeltaPosition;
        // Hover position is the rest position plus hoveredDeltaPosition, so Init must run after
        // the button has been placed.
        ToNormal();
    }

    public void SetData(TextButtonData data)
    {
        this.data = data;
        UpdateTextButton();
    }

    public void Select()
    {
        // Sets the bright look and both flags without moving or scaling the button.
        TextComponent.color = hoveredColor;
        SetBgColor(bgSelectColor);
        isHoverd = true;
        isSelected = true;
    }

    public void ToNormal()
    {
        transform.localPosition = normalPosition;
        transform.localScale = Vector3.one;
        // Snaps to rest and clears both flags; the background colour is left as it is.
        TextComponent.color = normalColor;
        isHoverd = false;
        isSelected = false;
    }

    /// <summary>
    /// Animated counterpart of ToNormal, and it also dims the background.
    /// </summary>
    public void ToNormalTween()
    {
        transform.LocalPositionTo(duration, normalPosition).SetAnimCurvesType(AnimCurvesType.E);
        transform.LocalScaleTo(duration, Vector3.one).SetAnimCurvesType(AnimCurvesType.E);
        TextComponent.color = normalColor;
        SetBgColor(normalColor);
        isHoverd = false;
        isSelected = false;
    }

    private void SetBgColor(Color color)
    {
        if (bgImg != null)
        {
            bgImg.color = color;
        }
    }
}
