/*
 * Toggles a UI image between an unchecked and a checked sprite when clicked, and animates scale
 * and alpha while a pointer hovers over it. The displayed Image is the first child's Image when
 * there is one, otherwise the required Image on this object, and it is resolved lazily so the
 * sprite setters work before Awake. Awake resolves the image, runs the OnAwakeEvent hook so
 * subclasses can load sprites, then shows the checked sprite if the button starts checked. A click
 * flips buttonChecked and swaps the sprite, and only then calls OnClickEvent, so subclasses read
 * the new state.
 */
using PluginsTools;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CheckButtonBase : AudioComponent
{
    [Header("为true处于打开状态")] 
    public bool buttonChecked = false;

    [Header("是否射线hover时透明度变化")]
    [SerializeField] private bool isHoverAlphaChange;

    private Image image;

    [Header("按钮图片")] [SerializeField] private Sprite unCheckedSprite;
    public Sprite checkedSprite;
    private Image bgImage;
    private float imageHoverAlpha = 1f;
    /// <summary>
    /// Scale reached on hover, 1.15 on every axis; OnExit tweens back to one.
    /// </summary>
    readonly Vector3 hoverVector2 = Vector3.one * 1.15f;

    [Header("按钮常态的alpha")]
    [Range(0, 1)]
    public float ImageNormalAlpha = 0.5f;

    /// <summary>
    /// When false, OnClick runs only the base handling, with no toggle, no sprite change and no
    /// OnClickEvent.
    /// </summary>
    public bool Simple = true;

    protected bool canClick = true;

    public Sprite UnCheckedSprite
    {
        get
        {
            return unCheckedSprite;
        }
        set
        {
            unCheckedSprite = value;
            if (image == null)
            {
                image = GetChildImage();
            }
            image.sprite = value;

        }
    }

    public Image BgImage
    {
        get
        {
            if (bgImage == null)
            {
                bgImage = gameObject.GetComponent<Image>();
            }
            return bgImage;
        }
    }

    private Image GetChildImage()
    {
        if (transform.childCount > 0)
        {
            Image i = transform.GetChild(0).GetComponent<Image>();
            if (i == null)
            {
                i = transform.GetComponent<Image>();
            }
            return i;
        }
        else
        {
            return transform.GetComponent<Image>();
        }
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; it adopts the image's
    /// current sprite as the unchecked sprite.
    /// </summary>
    public void Reset()
    {
        image = GetChildImage();
        if (image.sprite != null)
        {
            UnCheckedSprite = image.sprite;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (image == null)
        {
            image = GetChildImage();
        }
        OnAwakeEvent();
        if (image.sprite == null)
        {
            VRLogger.LogError("image is gone", gameObject);
        }

        if (buttonChecked)
        {
            image.sprite = checkedSprite;
        }

        // The inherited dv and dw are the values that OnExit and OnEnter pass to the background
        // image's AlphaTo.
        dv = 0.9f;
        dw = 1f;
    }

    protected virtual void OnAwakeEvent()
    {
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (Simple)
        {
            if (!canClick)
            {
                return;
            }
            buttonChecked = !buttonChecked;
            if (buttonChecked)
            {
                SetSelected();
            }
            else
            {
                DisSelected();
            }
            OnClickEvent();
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        transform.LocalScaleTo(0.1F, hoverVector2).SetBackGroundRunning(true);
        IntelligenceLightManager.instance.Reset();

        OnHoverEnter();
        if (isHoverAlphaChange)
        {
            if (BgImage)
            {
                BgImage.AlphaTo(0, dw);
            }
            image.AlphaTo(0, imageHoverAlpha);
        }
    }

    protected override void OnExit()
    {
        base.OnExit();
        transform.LocalScaleTo(0.1F, Vector3.one).SetBackGroundRunning(true);
        OnHoverExit();
        if (isHoverAlphaChange)
        {
            if (BgImage)
            {
                BgImage.AlphaTo(0, dv);
            }

            // The alpha is restored only while the colour equals Color.white, that is untinted at
            // full alpha, so a tinted image keeps its current alpha.
            if (image.color == Color.white)
            {
                image.AlphaTo(0, ImageNormalAlpha);
            }
        }
    }

    protected virtual void OnClickEvent()
    {
    }

    protected virtual void OnHoverEnter()
    {
    }

    protected virtual void OnHoverExit()
    {
    }

    public void SetSelected()
    {
        buttonChecked = true;
        image.sprite = checkedSprite;
    }

    /// <summary>
    /// Resolves the image first so that it can be called before Awake.
    /// </summary>
    public void DisSelected()
    {
        buttonChecked = false;
        if (image == null)
        {
            image = GetChildImage();
        }
        image.sprite = unCheckedSprite;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Running OnExit here undoes the hover scale and alpha if the object is hidden while
        // hovered.
        OnExit();
    }
}
