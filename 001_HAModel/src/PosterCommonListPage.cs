/*
 * Picks a poster URL and request size from the page's item shape and returns them as a
 * three-string array.
 */
using UnityEngine;

public class PosterCommonListPage : CommonListPage
{
    public PosterListType CurPosterListType;

    #region 公共方法
    /// <summary>
    /// 目前为止 获取海报页面传入海报的 url
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string[] GetPicUrl(PageItemData data)
    {
        // Slot 0 holds the URL, slots 1 and 2 the width and height as strings, and a square item
        // counts as horizontal. For example, ItemSize (400, 225) takes "horzPosterurlS" with "320"
        // and "180". ItemSize (300, 600) has y of at least 540 and takes "vertiPosterurlM" with
        // "520" and "720". A missing key throws KeyNotFoundException.
        string[] pictureAttach = new string[3];
        string url = null;
        Vector2 itemSize = this.ItemSize;
        if (itemSize.x >= itemSize.y)
        {
            if (itemSize.x < 480f)	//横图 默认传小图
            {
                url = (string)data.Attachment["horzPosterurlS"];
                pictureAttach[1] = 320.ToString();
                pictureAttach[2] = 180.ToString();
            }
            else    //横图 传大图
            {
                url = (string)data.Attachment["horzPosterurlM"];
                pictureAttach[1] = 640.ToString();
                pictureAttach[2] = 360.ToString();
            }

        }
        else
        {
            if (itemSize.y < 540f)	//竖图 默认传小图
            {
                url = (string)data.Attachment["vertiPosterurlS"];
                pictureAttach[1] = 260.ToString();
                pictureAttach[2] = 360.ToString();
            }
            else   //竖图 传大图
            {
                url = (string)data.Attachment["vertiPosterurlM"];
                pictureAttach[1] = 520.ToString();
                pictureAttach[2] = 720.ToString();
            }
        }
        pictureAttach[0] = url;
        return pictureAttach;
    }
    #endregion
}
