using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list page places it at GlobalIndex (Id is its slot on the shown page) and binds
/// Data to it; a click passes the item and its data to OnClickHandler.
/// </summary>
public class PageItem : AudioComponent
{
    public RawImage ItemTexture;
    public float AnimationTime = 0.2f;
    public float AnimationToScale = 1.2f;
    public float AnimationToOffset = -20f;

    public Action<object, PageItemData> OnClickHandler;

    public PageItemData Data { get; set; }
    public int GlobalIndex { get; set; }
    public int Id { get; set; }

    public virtual void Initialize(int globalIndex)
    {
        GlobalIndex = globalIndex;
    }

    public virtual void SetData(PageItemData data)
    {
        Data = data;
    }

    public virtual void ClearData()
    {
        Data = null;
    }

    /// <summary>
    /// {url, width, height} of the poster to load for data; items without a poster have none.
    /// </summary>
    public virtual string[] GetPosterUrl(PageItemData data, float x = 0, float y = 0)
    {
        return null;
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (OnClickHandler != null)
            OnClickHandler(this, Data);
    }
}
