/*
 * Manages a fixed grid of episode slots for one page of a series. In Awake, the first child is
 * cloned up to 15 items before each item's text and image are cached, so the clones are included.
 * Start copies the click handler into every item and routes hover scaling to ToScale. Callers then
 * pass 1-based page bounds and the episode list; the slots get their labels, the selected episode
 * is highlighted, unused slots are hidden and pay flags are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TvSeriesEpisodes : ComponentBase
{
    private System.Action<int> onClickItemHandler;
    public System.Action<int> OnClickItemHandler
    {
        get
        {
            return onClickItemHandler;
        }
        set
        {
            onClickItemHandler = value;
        }
    }
    [HideInInspector]
    public Text[] episodesTextArray;

    [HideInInspector]
    public Image[] episodesImageArray;

    private TvSeriesEpisodesItem[] episodesItemArray;

    //整部剧视频分集图片对象
    private Sprite hoverSprite;

    private Sprite unHoverSprite;

    private readonly Color curEpisodeColor = new Color(0, 0.7f, 1f, 0.8f);
    private readonly Color norEpisodeColor = new Color(1f, 1f, 1f, 0.2f);

    /// <summary>
    /// Equals the paging size of fifteen used by the group data, so an episode index modulo this
    /// count gives its slot.
    /// </summary>
    private readonly int TVSeriesEpisodesItemNum = 15;//整部剧对象数量

    private float itemScaleBegin = 1.2f;

    protected override void Awake()
    {
        base.Awake();
        InitTVSeriesEpisodesItem();
        InitCompnent();
    }

    protected override void Start()
    {
        base.Start();
        InitTvSeriesEpisodesItemActionHander();
    }

    private void InitCompnent()
    {
        //获取texts
        episodesItemArray = transform.GetComponentsInChildren<TvSeriesEpisodesItem>();

        int itemCount = episodesItemArray.Length;


        episodesTextArray = new Text[itemCount];
        episodesImageArray = new Image[itemCount];

        for (var i = 0; i < itemCount; i++)
        {
            episodesTextArray[i] = episodesItemArray[i].GetComponentInChildren<Text>();

            episodesImageArray[i] = episodesItemArray[i].GetComponent<Image>();
        }

        //加载图片
        hoverSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.AnthologyButtonHover);

        unHoverSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.AnthologyButton);

    }

    //初始化 预制TVSeriesEpisodesItem 数量
    private void InitTVSeriesEpisodesItem()
    {
        if (transform.childCount == TVSeriesEpisodesItemNum)
        {
            return;
        }

        // The first child is the template, so one must exist. With more than 15 children the count
        // below is negative and nothing is cloned.
        var sourceObj = transform.GetChild(0).gameObject;

        for (int i = 0, count = TVSeriesEpisodesItemNum - transform.childCount; i < count; i++)
        {
            GameObject go = Instantiate(sourceObj);
            AssetLoadMgr.GetInstance().ResetViewPos(go, transform);
            go.SetActive(true);
        }
    }

    private void InitTvSeriesEpisodesItemActionHander()
    {
        for (int i = 0; i < episodesItemArray.Length; i++)
        {
            // The handler value is copied at Start, so OnClickItemHandler must be set before then;
            // later assignments do not reach the items.
            episodesItemArray[i].OnClickVideoHandler = onClickItemHandler;
            episodesItemArray[i].OnScaleVideoHandler = ToScale;
        }
    }

    public void UpdateTvSeriesEpisodesText(int pageStrLeftBegin, int pageStrLeftEnd, LanroVel.VolumeInfo[] volumeInfos, int curSelectDramaNum)
    {

        // Bounds are 1-based and inclusive, and offset turns a slot into a 0-based index into
        // volumeInfos. With bounds 16 to 20, totalCount is 5, slots 0 to 4 show entries 15 to 19,
        // and slots 5 to 14 are hidden.
        int totalCount = pageStrLeftEnd - pageStrLeftBegin + 1;
        int offset = 0;
        for (var i = 0; i < episodesTextArray.Length; i++)
        {
            if (i < totalCount)
            {
                offset = i + pageStrLeftBegin - 1;
                episodesItemArray[i].transform.gameObject.SetActive(true);
                int episodeNum = volumeInfos[offset].volumeIndex;
                episodesTextArray[i].text = episodeNum.ToString();
                // The item keeps its 0-based episode index and passes it back on click and hover.
                episodesItemArray[i].curSelectDramaNum = offset > 0 ? offset : 0;

                UpdateTvSeriesSelectImage(i, offset, curSelectDramaNum);
            }
            else
            {
                episodesItemArray[i].transform.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateTvSeriesSelectImage(int index, int offset, int curSelectDramaNum)
    {
        // The slot whose episode index equals the selection is coloured as current and marked
        // playing, which makes that item ignore clicks and hover.
        if (offset == curSelectDramaNum)
        {
            episodesImageArray[index].color = curEpisodeColor;
            episodesItemArray[index].TvseriesVideoIsPlaying = true;
        }
        else
        {
            episodesImageArray[index].color = norEpisodeColor;
            episodesItemArray[index].TvseriesVideoIsPlaying = false;
        }
    }

    public void UpdateTvSeriesPayFlag(int pageStrLeftBegin, int pageStrLeftEnd, LanroVel.VolumeInfo[] volumeInfos)
    {
        int totalCount = pageStrLeftEnd - pageStrLeftBegin + 1;
        if (volumeInfos != null)
        {
            for (int i = 0; i < episodesTextArray.Length; i++)
            {
                if (i < totalCount)
                {
                    // A pay type of 1 shows the flag. With no volume list, every visible slot has
                    // its flag cleared; hidden slots are left as they are.
                    bool isVip = volumeInfos[i + pageStrLeftBegin - 1].volumePayType == 1;
                    episodesItemArray[i].SetPayFlag(isVip);
                }
            }
        }
        else
        {
            for (int i = 0; i < episodesTextArray.Length; i++)
            {
                if (i < totalCount)
                {
                    episodesItemArray[i].SetPayFlag(false);
                }
            }
        }
    }

    private void ToScale(int curSelectDramaNum, bool tvSeriesEpisodesActive)
    {
        if (tvSeriesEpisodesActive)
        {
            // The modulo maps a global episode index to its slot on the current page: with 15
            // slots, index 17 lands in slot 2.
            episodesItemArray[curSelectDramaNum % episodesTextArray.Length].transform.localScale = Vector3.one * itemScaleBegin;
        }
        else
        {
            episodesItemArray[curSelectDramaNum % episodesTextArray.Length].transform.localScale = Vector3.one;
        }
    }
}
