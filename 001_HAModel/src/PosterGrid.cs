/*
 * PosterGridData groups a titled row of PosterComData. PosterGrid puts the row into its child
 * PosterComs. Entries fill posters in order with the video click handler, and leftover posters are
 * cleared. When the grid is not in leaf mode and there are more entries than posters, the last
 * poster becomes a "more" entry with the more handler. Init collects and initializes the posters
 * and gives every title one shared material whose alpha is titleAlpha. The handlers and IsLeafMode
 * must be set before SetData, because it reads them.
 */
using System;

using UnityEngine;

public class PosterGridData
{
    public PosterGridData()
    {
    }

    public PosterGridData(object userData, string title)
    {
        this.userData = userData;
        this.title = title;
    }

    public object UserData
    {
        get { return userData; }
        set { userData = value; }
    }

    public PosterComData[] PosterComDatas
    {
        get { return posterComDatas; }
        set { posterComDatas = value; }
    }

    public string Title
    {
        get { return title; }
        set { title = value; }
    }

    private object userData;
    private PosterComData[] posterComDatas;
    private string title;
}

public class PosterGrid : ComponentBase
{
    private const string TextMaskShader = "Custom/TextMask";

    [SerializeField]
    [Range(0, 1)]
    private float titleAlpha;

    private int size;             // 副区域的数目
    private int capacity = 0;          // 可显示的POster数
    private PosterCom[] allPosterComs;

    private Action<object> onClickVideoHandler;
    private Action<object> onClickMoreHandler;

    private PosterGridData data;

    private Material posterTitleMaterial;


    private bool isLeafMode = true;
    /// <summary>
    /// Setter only. It recomputes capacity from size, so it must be set after Init has counted the
    /// posters. Leaf mode uses every slot; otherwise one slot is kept for "more".
    /// </summary>
    public bool IsLeafMode
    {
        set
        {
            isLeafMode = value;
            if (isLeafMode)
            {
                capacity = size;
            }
            else
            {
                capacity = size - 1;
            }
        }
    }



    public float TitleAlpha { get { return titleAlpha; } }

    public Action<object> OnClickVideoHandler { set { onClickVideoHandler = value; } }

    public Action<object> OnClickMoreHandler { set { onClickMoreHandler = value; } }

    public int Size { get { return size; } }

    public void Init(PosterHoverTween posterHoverTween = null)
    {
        allPosterComs = transform.GetComponentsInChildren<PosterCom>(true);
        size = allPosterComs.Length;
        capacity = size;
        for (int i = 0; i < size; i++)
        {
            allPosterComs[i].Init(posterHoverTween);
        }

        InitAllPosterComTitleMaterial();
    }

    private void InitAllPosterComTitleMaterial()
    {
        // One material shared by every title, so SetTitleAlpha fades all titles at once.
        posterTitleMaterial = new Material(Shader.Find(TextMaskShader));
        for (int i = 0; i < allPosterComs.Length; i++)
        {
            allPosterComs[i].TitleObj.material = posterTitleMaterial;
        }
        UpdatePosterTitleAlpha();
    }



    private void Clean()
    {
        for (int i = 0; i < allPosterComs.Length; i++)
        {
            allPosterComs[i].SetData(null);
        }
        // Resets to leaf mode and drops both handlers, so they must be set again before the next
        // SetData.
        IsLeafMode = true;
        onClickVideoHandler = null;
        onClickMoreHandler = null;
    }

    private void UpdatePosterTitleAlpha()
    {
        if (posterTitleMaterial != null)
        {
            Color origColor = posterTitleMaterial.color;
            // Keeps the current RGB and replaces only the alpha with titleAlpha.
            posterTitleMaterial.SetColor("_Color", new Color(origColor.r, origColor.g, origColor.b, titleAlpha));
        }
    }

    public void SetData(PosterGridData posterGridData)
    {
        // The same reference is ignored, so a changed PosterComDatas array on that object is not
        // redrawn.
        if (data == posterGridData)
        {
            return;
        }

        data = posterGridData;
        if (data == null)
        {
            Clean();
            return;
        }

        PosterComData[] posterComDataArray = data.PosterComDatas;
        PosterComData posterComData = null;

        // Example with 5 posters. In non-leaf mode, capacity is 4: 7 entries give validNum 4,
        // posters 0 to 3 are filled, and poster 4 is cleared and then made "more". Exactly 5
        // entries is not more than size, so all 5 are filled and no "more" is added. In leaf mode,
        // 7 entries fill all 5 posters.
        int validNum = posterComDataArray.Length;
        if (validNum > size)
        {
            validNum = capacity;
        }

        for (int i = 0; i < validNum; i++)
        {
            posterComData = posterComDataArray[i];
            allPosterComs[i].SetData(posterComData);
            // Set after SetData, because PosterCom.SetData clears the handler.
            allPosterComs[i].OnClickHandler = onClickVideoHandler;
        }

        if (validNum < size)
        {
            for (int i = validNum; i < size; i++)
            {
                allPosterComs[i].SetData(null);
            }
        }

        if (isLeafMode == false && posterComDataArray.Length > size)
        {
            // The "more" poster carries the grid's UserData, so the more handler receives that
            // object.
            allPosterComs[size - 1].ToMoreMode(new PosterComData(data.UserData, null, null, null));
            allPosterComs[size - 1].OnClickHandler = onClickMoreHandler;
        }
    }

    public void SetTitleAlpha(float alpha)
    {
        titleAlpha = alpha;
        UpdatePosterTitleAlpha();
    }

    public void AddAllPostersBoxCollider()
    {
        // Only when the grid has data. Each PosterCom also skips itself when it is empty.
        if (data != null)
        {
            for (int i = 0; i < allPosterComs.Length; i++)
            {
                allPosterComs[i].AddBoxCollider();
            }
        }
    }

    public void RemoveAllPostersBoxCollider()
    {
        for (int i = 0; i < allPosterComs.Length; i++)
        {
            allPosterComs[i].RemoveBoxCollider();
        }
    }
}
