/*
 * A favorite button that tints its icon to show whether the currently playing video is in the
 * user's favorites. While enabled it listens for the UpdateCollectionIcon event and re-reads the
 * state from CollectionPresenter. A click by a logged-in user flips the icon at once and then
 * dispatches AddOrCancleCollection. A click by a user who is not logged in only shows a toast.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 收藏按钮
/// </summary>
public class CollectionBtn : CheckButtonBase
{
    private readonly string TAG = "CollectionBtn";

    //收藏icon
    public Image CollectionIcon;

    /// <summary>
    /// The icon is drawn at half alpha when not collected. When collected it is opaque orange:
    /// 245/255 ≈ 0.96, 165/255 ≈ 0.65 and 35/255 ≈ 0.14.
    /// </summary>
    public Color UnCollectedColor = new Color(1, 1, 1, 0.5f);
    public Color CollectedColor = new Color(245.0f / 255.0f, 165.0f / 255.0f, 35.0f / 255.0f, 1);

    /// <summary>
    /// 是否收藏
    /// </summary>
    bool isCollected;

    protected override void OnEnable()
    {
        base.OnEnable();

        // The listener is registered first, so the dispatch on the next line reaches this button
        // and sets its icon as soon as it is enabled.
        EventDispatcher.Instance.AddEventListener(MyEventType.UpdateCollectionIcon, UpdateCollectionIcon);
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdateCollectionIcon);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The listener is removed here to match the registration in OnEnable, so a disabled button
        // no longer reacts to the event.
        EventDispatcher.Instance.RemoveEventListener(MyEventType.UpdateCollectionIcon, UpdateCollectionIcon);
    }

    /// <summary>
    /// 初始化收藏状态
    /// </summary>
    /// <param name="vodId"></param>
    public void InitCollection(string vodId)
    {
        VRLogger.LogDebug(TAG + "InitCollection start vodid" + vodId);
        if (CollectionPresenter.IsCollection(vodId))
        {
            VRLogger.LogDebug(TAG + "InitCollection CollectedState ");
            CollectedState();
        }
        else
        {
            VRLogger.LogDebug(TAG + "InitCollection UnCollectedState ");
            UnCollectedState();
        }
    }

    /// <summary>
    /// 已收藏状态
    /// </summary>
    public void CollectedState()
    {
        isCollected = true;
        CollectionIcon.color = CollectedColor;
    }

    /// <summary>
    /// 未收藏状态
    /// </summary>
    public void UnCollectedState()
    {
        isCollected = false;
        CollectionIcon.color = UnCollectedColor;
    }

    protected override void OnClick()
    {

        base.OnClick();

        //是否登录
        if (LoginManager.Instance.IsAccountLogin)
        {
            // The icon changes before the request is sent. The real add or cancel is left to
            // whoever handles AddOrCancleCollection.
            UpdataLocalCollectionIcon();
            EventDispatcher.Instance.DispatchEvent(MyEventType.AddOrCancleCollection);
        }
        else
        {
            //没有登录
            ToastView.ShowToast(StringResource.Get("ToastPleaseLogin"));
        }
    }

    /// <summary>
    /// 成功请求添加或者取消收藏之前 ，修改图标
    /// </summary>
    public void UpdataLocalCollectionIcon()
    {
        // Removing a favorite always flips the icon. Adding one flips it only when the network is
        // reachable; offline, the icon stays in the uncollected state.
        if (isCollected)
        {
            //若已收藏 更新为未收藏图标           
            UnCollectedState();
        }
        else if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //若未收藏 更新为收藏图标
            CollectedState();
        }
    }

    /// <summary>
    /// 修改收藏图标
    /// </summary>
    public void UpdateCollectionIcon(IEventParams IE)
    {
        VRLogger.LogDebug(TAG + " UpdateCollectionIcon");
        // The state is read again for whatever video is playing now, not for an id stored on the
        // button.
        InitCollection(CollectionPresenter.NowPlayVideoId());
    }
}
