/*
 * One episode button. It reports its stored 0-based episode index on click and asks the grid to
 * scale it on hover, except while it is the playing episode, when clicks and hover are ignored. It
 * also shows a pay flag whose text is loaded once and shared by every item.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TvSeriesEpisodesItem : AudioComponent
{
    private static string payString = string.Empty;
    [SerializeField]
    private Transform payFlag;
    [SerializeField]
    private Text payText;

    public TvSeriesEpisodesItem() : base()
    {
    }

    private System.Action<int> onClickItemHandler;
    public System.Action<int> OnClickVideoHandler
    {
        get { return onClickItemHandler; }
        set { onClickItemHandler = value; }
    }
    private System.Action<int, bool> onScaleItemHandler;
    public System.Action<int, bool> OnScaleVideoHandler
    {
        get { return onScaleItemHandler; }
        set { onScaleItemHandler = value; }
    }

    [HideInInspector]
    public int curSelectDramaNum = 0;

    private bool tvseriesVideoIsPlaying = false;
    [HideInInspector]
    public bool TvseriesVideoIsPlaying
    {
        get
        {
            return tvseriesVideoIsPlaying;
        }
        set
        {
            // A change in playing state re-evaluates the scale. A hovered item that stops playing
            // is enlarged; one that starts playing, or any item not hovered, returns to normal
            // size.
            if (tvseriesVideoIsPlaying != value)
            {
                tvseriesVideoIsPlaying = value;

                if (isHovered)
                {
                    VRLogger.Log("[TvSeriesEpisodesItem]:isHovered, " + curSelectDramaNum + ", tvseriesVideoIsPlaying = " + tvseriesVideoIsPlaying);
                    if (onScaleItemHandler != null)
                    {
                        onScaleItemHandler(curSelectDramaNum, !tvseriesVideoIsPlaying);
                    }
                }
                else
                {
                    VRLogger.Log("[TvSeriesEpisodesItem]:is not Hovered, " + curSelectDramaNum + ", tvseriesVideoIsPlaying = " + tvseriesVideoIsPlaying);
                    if (onScaleItemHandler != null)
                    {
                        onScaleItemHandler(curSelectDramaNum, false);
                    }
                }
            }

        }
    }

    public string PayString
    {
        get
        {
            // The text is cached in a static field, so the lookup repeats only while the cached
            // result is empty.
            if (string.IsNullOrEmpty(payString))
            {
                payString = StringResource.Get("PayFlag");
            }
            return payString;
        }
    }

    protected override void OnClick()
    {
        if (TvseriesVideoIsPlaying)
        {
            return;
        }

        // The base click sound plays only when a handler is set.
        if (onClickItemHandler != null)
        {
            base.OnClick();
            onClickItemHandler(curSelectDramaNum);
        }
    }

    protected override void OnEnter()
    {
        // Hover state is recorded before the playing check, so the setter can rescale correctly
        // when playback later changes.
        isHovered = true;
        if (TvseriesVideoIsPlaying)
        {
            return;
        }

        base.OnEnter();
        if (onScaleItemHandler != null)
        {
            onScaleItemHandler(curSelectDramaNum, true);
        }
    }

    protected override void OnExit()
    {
        isHovered = false;
        if (TvseriesVideoIsPlaying)
        {
            return;
        }

        base.OnExit();
        if (onScaleItemHandler != null)
        {
            onScaleItemHandler(curSelectDramaNum, false);
        }
    }

    protected override void OnDisable()
    {
        // Disabling resets the slot's scale, so a hidden item does not reappear enlarged.
        base.OnDisable();
        if (onScaleItemHandler != null)
        {
            onScaleItemHandler(curSelectDramaNum, false);
        }
    }

    public void SetPayFlag(bool isPay)
    {
        // Both serialized references are optional, and a missing one is skipped.
        if (payFlag != null)
            this.payFlag.gameObject.SetActive(isPay);

        if (payText != null)
            this.payText.text = isPay ? PayString : string.Empty;
    }
}
