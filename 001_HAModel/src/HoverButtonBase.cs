/*
 * Hover feedback for a UI button. On pointer enter it swaps to hoverSprite, shows the optional
 * text, and tweens the scale to 1.1 and the position 20 units along negative z (LocalScaleTo and
 * LocalPositionTo with 0.1). On exit or disable it tweens back, restores normalSprite and hides
 * the text. Awake records the resting position only once, so a later move of the transform is
 * undone on the next exit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单纯的悬浮按钮
/// </summary>
public class HoverButtonBase : AudioComponent
{
    private Image image;

    [Header("按钮图片"), SerializeField]
    private Sprite normalSprite;

    public Sprite hoverSprite;

    /// <summary>
    /// The setter also shows the sprite at once, so image must already have been found by Reset,
    /// Awake or InitButton.
    /// </summary>
    public Sprite NormalSprite
    {
        get => normalSprite;

        set
        {
            normalSprite = value;

            image.sprite = value;
        }
    }

    public Text text;

    private Vector3 hoverPostion;

    private Vector3 originPostion;

    private readonly Vector3 hoverScale = Vector3.one * 1.1f;

    /// <summary>
    /// Runs on the editor Reset and adopts the sprite already on the Image as the normal sprite.
    /// </summary>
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

        //设置position
        originPostion = transform.localPosition;

        hoverPostion = transform.localPosition + new Vector3(0, 0, -20);

    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Calling OnExit here restores scale, position, sprite and text, so a button disabled
        // while hovered does not come back enlarged.
        OnExit();
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        if (image != null)
        {
            image.sprite = hoverSprite;
        }

        transform.LocalScaleTo(0.1f, hoverScale);
        transform.LocalPositionTo(0.1f, hoverPostion);
        if (text != null)
        {
            text.gameObject.SetActive(true);
        }
    }

    protected override void OnExit()
    {
        transform.LocalScaleTo(0.1f, Vector3.one);
        transform.LocalPositionTo(0.1f, originPostion);
        if (image != null)
        {
            image.sprite = normalSprite;
        }
        if (text != null)
        {
            text.gameObject.SetActive(false);
        }
    }

    public virtual void InitButton()
    {
        if (image == null)
        {
            image = transform.GetComponent<Image>();
        }
    }
}
