/*
 * Drives the main content-browsing screen. Init loads child prefabs under RightRoot, UIRoot or
 * Mask: account info, history panel, catalog and column lists, poster page manager, network tip
 * box and buttons. The public methods then push data into those children and pass on page and
 * selection changes. Entering and leaving fade the screen and switch the GameObject on or off, and
 * both login outcomes end in OnEnterView. The enter and exit animation methods share one tween
 * group and the tex/canvasgroup caches, which InitCompnent refills on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class EPGView : ViewBase, IEPGView, ILoginResult
{
	public event Action OnEnterViewEventHandler;

	public Transform UIRoot;

	/// <summary>
	/// Creates the group on first read, so after SetTweenEnd clears the field, the next animation
	/// gets a fresh group.
	/// </summary>
	public HWTweenGroup TweenGruop
	{
		get
		{
			if (this.tweenGroup == null)
			{
				this.tweenGroup = new HWTweenGroup();
			}
			return this.tweenGroup;
		}
		set
		{
			this.tweenGroup = value;
		}
	}

	public override void InitMsg(IEventParams ie)
	{
		base.InitMsg(ie);
		this.Init();
	}

	/// <summary>
	/// Loads each child prefab and then places the root. The data methods below use AccountInfo,
	/// historyPanel, CatalogList, ColumnList, PosterPageMgr and NetTipBox without null checks, so
	/// they must run after this.
	/// </summary>
	public override void Init()
	{
		base.Init();
		this.InitAccountInfo();
		this.InitHistoryPanel();
		this.InitCatalogList();
		this.InitColumnList();
		this.InitPosterListMgr();
		this.InitListNetTipBox();
		this.InitAboutBtn();
		this.SetUIPosAndRot();
		this.InitPersonalCenterBtn();
	}

	/// <summary>
	/// Puts the view at (0, 1.8, 10) at ten times scale and turns RightRoot +25° about Y.
	/// InitColumnList turns the column list by -25°, so changing leftRightRotAngle tilts both sides
	/// symmetrically.
	/// </summary>
	private void SetUIPosAndRot()
	{
		base.transform.localPosition = this.uiParentPos;
		base.transform.localScale = this.uiParentScale;
		this.RightRoot.transform.localEulerAngles = new Vector3(0f, this.leftRightRotAngle, 0f);
		this.RightRoot.transform.localPosition = new Vector3(599f, -3f, -56.9f);
	}

	private void InitAboutBtn()
	{
		// The itemPath prefix gives "Prefab/Items/AboutBtn"; the callback places the loaded object
		// under RightRoot.
		string name = this.itemPath + "AboutBtn";
		AssetLoadMgr.GetInstance().LoadSynAsset(name, this.RightRoot, delegate(GameObject o)
		{
			o.transform.localPosition = new Vector3(0f, -236f, 0f);
		});
	}

	private void InitPersonalCenterBtn()
	{
		string name = this.itemPath + "PersonalCenterBtn";
		AssetLoadMgr.GetInstance().LoadSynAsset(name, this.RightRoot, delegate(GameObject o)
		{
			o.transform.localPosition = new Vector3(0f, 110f, 0f);
		});
	}

	private void InitAccountInfo()
	{
		// The null check keeps a repeated Init from loading a second copy. The callback caches the
		// AccountInfoCtrl that UpdateAccountInfo and InitPanelData rely on.
		if (this.AccountInfo == null)
		{
			string name = this.itemPath + "AccountInfoItem";
			AssetLoadMgr.GetInstance().LoadSynAsset(name, this.RightRoot, delegate(GameObject o)
			{
				this.AccountInfo = o.GetComponent<AccountInfoCtrl>();
				o.transform.localPosition = new Vector3(0f, 184f, 0f);
			});
		}
	}

	public void UpdateAccountInfo(string userName, string picUrl, string expDate, bool isAccountLogin)
	{
		this.AccountInfo.SetData(userName, picUrl, expDate, isAccountLogin);
	}

	/// <summary>
	/// Reads every UITexture under tra and its CanvasGroup on each animation call, so the cached
	/// tex and canvasgroup always belong to the most recently animated transform. An empty texture
	/// array or a missing CanvasGroup is simply skipped by the callers.
	/// </summary>
	private void InitCompnent(Transform tra)
	{
		this.tex = tra.GetComponentsInChildren<UITexture>();
		this.canvasgroup = tra.GetComponent<CanvasGroup>();
	}

	/// <summary>
	/// Sets the starting pose the enter tween animates from: material _trans at 0 and scale 0.7 on
	/// each texture, and canvas alpha 0.
	/// </summary>
	public void AnimInit_OnEnterView(Transform tra)
	{
		this.InitCompnent(tra);
		if (this.tex != null)
		{
			for (int i = 0; i < this.tex.Length; i++)
			{
				this.tex[i].UIMaterial.SetFloat("_trans", 0f);
				this.tex[i].transform.localScale = Vector3.one * animScale;
			}
		}
		if (this.canvasgroup != null)
		{
			this.canvasgroup.alpha = 0f;
		}
	}

	/// <summary>
	/// Coroutine: waits delayShow seconds, then tweens each texture to alpha 1 and scale 1 and the
	/// canvas group to alpha 1 over 0.3 s. All tweens sit in one group, and its end callback clears
	/// the animation flags.
	/// </summary>
	public IEnumerator AnimAlpha_OnEnterView(Transform tra, float delayShow = 0f)
	{
		this.InitCompnent(tra);
		yield return new WaitForSeconds(delayShow);
		// Reading through the property first makes sure the group exists before the next line uses
		// the raw field.
		this.TweenGruop.Reset();
		this.tweenGroup.SetOnEnd(new Action(this.SetTweenEnd));
		this.onEnterAnim = true;
		if (this.tex != null)
		{
			for (int i = 0; i < this.tex.Length; i++)
			{
				HWTween tween = this.tex[i].UIMaterial.AlphaTo(animTime, 1f);
				HWTween tween2 = this.tex[i].transform.LocalScaleTo(animTime, Vector3.one);
				this.TweenGruop.AddTween(tween);
				this.TweenGruop.AddTween(tween2);
			}
		}
		if (this.canvasgroup != null)
		{
			HWTween tween3 = this.canvasgroup.AlphaTo(animTime, 1f);
			this.TweenGruop.AddTween(tween3);
		}
	}

	/// <summary>
	/// Mirror of the enter animation and starts at once: alpha goes to 0 and scale back to 0.7 over
	/// 0.3 s.
	/// </summary>
	public void AnimAlpha_OnExitView(Transform tra)
	{
		this.InitCompnent(tra);
		this.TweenGruop.Reset();
		this.tweenGroup.SetOnEnd(new Action(this.SetTweenEnd));
		this.onExitAnim = true;
		if (this.tex != null)
		{
			for (int i = 0; i < this.tex.Length; i++)
			{
				HWTween tween = this.tex[i].UIMaterial.AlphaTo(animTime, 0f);
				HWTween tween2 = this.tex[i].transform.LocalScaleTo(animTime, Vector3.one * animScale);
				this.TweenGruop.AddTween(tween);
				this.TweenGruop.AddTween(tween2);
			}
		}
		if (this.canvasgroup != null)
		{
			HWTween tween3 = this.canvasgroup.AlphaTo(animTime, 0f);
			this.TweenGruop.AddTween(tween3);
		}
	}

	/// <summary>
	/// Runs when the whole group finishes; dropping the group lets the property build a clean one
	/// next time.
	/// </summary>
	private void SetTweenEnd()
	{
		if (this.onEnterAnim)
		{
			this.onEnterAnim = false;
		}
		if (this.onExitAnim)
		{
			this.onExitAnim = false;
		}
		this.TweenGruop = null;
	}

	/// <summary>
	/// Resets ViewMgr, shows the object, notifies subscribers, then fades in over 1 s;
	/// OnEnterViewEnd runs when the fade completes.
	/// </summary>
	public override void OnEnterView()
	{
		VRLogger.LogDebug("[EPGView]:  OnEnterView", null);
		ViewMgr.Init();
		base.gameObject.SetActive(true);
		if (this.OnEnterViewEventHandler != null)
		{
			this.OnEnterViewEventHandler();
		}
		UIFadeInOut.instance.SetInOut(in_Out.In, null, new Action(this.OnEnterViewEnd), 1f, false);
	}

	protected override void OnEnterViewEnd()
	{
		base.OnEnterViewEnd();
	}

	/// <summary>
	/// Fades out first. The object is deactivated only in OnExitViewEnd once the fade ends, so it
	/// stays visible during the fade.
	/// </summary>
	public override void OnExitView()
	{
		VRLogger.LogDebug("EPGView OnExitView", null);
		UIFadeInOut.instance.SetInOut(in_Out.Out, null, new Action(this.OnExitViewEnd), 1f, false);
	}

	protected override void OnExitViewEnd()
	{
		base.gameObject.SetActive(false);
		base.OnExitViewEnd();
	}

	public void UpdateHistoryPanel(HistoryPanelData historyData)
	{
		VRLogger.Log("[EPGView]: UpdateHistoryPanel.", null);
		this.historyPanel.UpdateData(historyData);
	}

	/// <summary>
	/// Uses its own full prefab path instead of itemPath. The loaded panel is activated, placed at
	/// (0, -157, 0) under RightRoot and initialised.
	/// </summary>
	private void InitHistoryPanel()
	{
		if (this.historyPanel == null)
		{
			AssetLoadMgr.GetInstance().LoadSynAsset(this.historyPanelPath, this.RightRoot, delegate(GameObject o)
			{
				this.historyPanel = o.GetComponent<HistoryPanel>();
				this.historyPanel.gameObject.SetActive(true);
				this.historyPanel.transform.localPosition = this.historyPos;
				this.historyPanel.Init();
			});
		}
	}

	/// <summary>
	/// Returns account info, history layout, poster lists and page counter to their defaults and
	/// hides the network tip; every component touched must already be loaded.
	/// </summary>
	public void InitPanelData()
	{
		this.AccountInfo.SetAccountInfoDefault();
		this.historyPanel.ResetLayout();
		this.ResetPoster();
		this.HideNoNetTip();
	}

	public void ResetPoster()
	{
		this.ColumnList.Reset();
		this.CatalogList.Reset();
		this.PosterPageMgr.ResetPages();
		this.PosterPageMgr.ResetPageNum();
	}

	/// <summary>
	/// Fetches video and screen-distance settings, checks for updates and protocol changes, then
	/// enters the view. The failure path skips straight to entering.
	/// </summary>
	public void OnLoginSuccess()
	{
		PlayerConfigure.Instance.GetVideoSettings();
		PlayerConfigure.Instance.GetScreenDistance();
		VRLogger.Log("[EPGView]:OnLoginSuccess.", null);
		UpdateCheckMgr.GetInstance().CheckUpdate();
		UserProtocolMgr.GetInstance().JudgeProtocolChange(null);
		this.OnEnterView();
	}

	public void OnLoginFailed()
	{
		VRLogger.Log("[EPGView]:OnLoginFailed.", null);
		this.OnEnterView();
	}

	[HideInInspector]
	public AbstractBaseListPage CatalogList { get; set; }

	[HideInInspector]
	public AbstractBaseListPage ColumnList { get; set; }

	/// <summary>
	/// Keeps one button instance: the first call loads and sets it up, and later calls re-parent
	/// and reposition the existing one at 0.8 scale under transParent.
	/// </summary>
	public LocalVideoSettingButton GetLocalVideoSettingButton(Transform transParent, Vector3 pos)
	{
		if (this.localVideoSettingButton == null)
		{
			string name = this.itemPath + this.localVideoSettingButtonPath;
			AssetLoadMgr.GetInstance().LoadSynAsset(name, transParent, delegate(GameObject o)
			{
				this.localVideoSettingButton = o.GetComponent<LocalVideoSettingButton>();
				this.localVideoSettingButton.Init();
				this.localVideoSettingButton.gameObject.SetActive(true);
				this.localVideoSettingButton.transform.SetParent(transParent);
				this.localVideoSettingButton.transform.localPosition = pos;
				this.localVideoSettingButton.transform.localScale = Vector3.one * 0.8f;
			});
			return this.localVideoSettingButton;
		}
		this.localVideoSettingButton.gameObject.SetActive(true);
		this.localVideoSettingButton.transform.SetParent(transParent);
		this.localVideoSettingButton.transform.localPosition = pos;
		this.localVideoSettingButton.transform.localScale = Vector3.one * 0.8f;
		return this.localVideoSettingButton;
	}

	private void InitCatalogList()
	{
		if (this.CatalogList == null)
		{
			string name = this.itemPath + this.catalogListPath;
			AssetLoadMgr.GetInstance().LoadSynAsset(name, this.UIRoot, delegate(GameObject o)
			{
				this.CatalogList = o.GetComponent<AbstractBaseListPage>();
				this.CatalogList.transform.localPosition = new Vector3(-424f, 315f, 0f);
			});
		}
	}

	/// <summary>
	/// Placed at (-675, 219, 0) and turned by -leftRightRotAngle, the mirror of RightRoot's
	/// rotation.
	/// </summary>
	private void InitColumnList()
	{
		if (this.ColumnList == null)
		{
			string name = this.itemPath + this.columnListPath;
			AssetLoadMgr.GetInstance().LoadSynAsset(name, this.UIRoot, delegate(GameObject o)
			{
				this.ColumnList = o.GetComponent<AbstractBaseListPage>();
				o.transform.localPosition = new Vector3(-675f, 219f, 0f);
				o.transform.localEulerAngles = new Vector3(0f, -this.leftRightRotAngle, 0f);
			});
		}
	}

	/// <summary>
	/// Hooks the page buttons to the page-switch methods and hides both until SetPageBtnsDisplay
	/// shows them. Then loads the poster manager under Mask, gives it a back reference to this
	/// view, and subscribes PageChaned to its page changes.
	/// </summary>
	private void InitPosterListMgr()
	{
		this.PrePageBtn.OnClickHandler = new Action(this.PrePageBtnClick);
		this.NextPageBtn.OnClickHandler = new Action(this.NextPageBtnClick);
		this.SetPageBtnsDisplay(false, false);
		if (this.PosterPageMgr == null)
		{
			string name = this.itemPath + this.posterPageMgrPath;
			AssetLoadMgr.GetInstance().LoadSynAsset(name, this.Mask, delegate(GameObject o)
			{
				this.PosterPageMgr = o.GetComponent<PosterListPageMgr>();
				this.PosterPageMgr.MyEpgView = this;
			});
		}
		this.PosterPageMgr.OnPageChanged += this.PageChaned;
	}

	/// <summary>
	/// curPageNum keeps the value as received. The logs add 1, so index 0 is logged as page 1,
	/// first for the page being left and then for the new one.
	/// </summary>
	private void PageChaned(int obj)
	{
		VRLogger.LogDebug("{Info} leaving_pageNum = " + (this.curPageNum + 1), null);
		this.curPageNum = obj;
		VRLogger.LogDebug("{Info} pageNum = " + (this.curPageNum + 1), null);
	}

	public int GetCurPageNum()
	{
		return this.curPageNum;
	}

	/// <summary>
	/// Turns the column list's zero-based selection into a one-based position: index 2 returns 3,
	/// and no selection returns null.
	/// </summary>
	public int? GetCurColumnPos()
	{
		int? selectedItemGlobalIndex = this.ColumnList.SelectedItemGlobalIndex;
		int? result;
		if (selectedItemGlobalIndex != null)
		{
			result = new int?(selectedItemGlobalIndex.GetValueOrDefault() + 1);
		}
		else
		{
			result = null;
		}
		return result;
	}

	public List<PageItemData> GetCurDispItemDatas()
	{
		return this.PosterPageMgr.GetCurDispItemDatas();
	}

	public List<PageItem> GetCurDispItems()
	{
		return this.PosterPageMgr.GetCurDispItems();
	}

	public int GetCurDispItemGlobalPos(PageItem pageItem)
	{
		return this.PosterPageMgr.GetCurDispItemGlobalPos(pageItem);
	}

	private void InitListNetTipBox()
	{
		if (this.NetTipBox == null)
		{
			string name = this.itemPath + this.listNetTipBoxPath;
			AssetLoadMgr.GetInstance().LoadSynAsset(name, this.UIRoot, delegate(GameObject o)
			{
				this.NetTipBox = o.GetComponent<ListNetTipBox>();
				o.transform.localPosition = new Vector3(0f, -30f, 0f);
				o.SetActive(false);
			});
		}
	}

	public void ShowPublicErrorTip(int errorCode, Action callback)
	{
		this.NetTipBox.Show(errorCode, callback);
	}

	public void ShowNoNetTip(string btnText, Action<object, PageItemData> callback, object sender = null, PageItemData args = null, string tip = null)
	{
		// With no tip given, shows the no-network text when Application.internetReachability is
		// NotReachable, and the retry text otherwise.
		if (tip == null)
		{
			tip = ((Application.internetReachability != NetworkReachability.NotReachable) ? StringResource.Get("NetErrorRetry") : StringResource.Get("NoNet"));
		}
		this.NetTipBox.ShowNoNetTip(tip, btnText, callback, sender, args);
	}

	public void ShowNoContentTip(string tip)
	{
		this.NetTipBox.ShowNoContentTip(tip);
	}

	public void HideNoNetTip()
	{
		this.NetTipBox.HidePanel();
	}

	public void ShowPageFailToast()
	{
		VRLogger.LogDebug("[EPGView]: ShowPageFailToast", null);
		// Same reachability choice as ShowNoNetTip, shown as a toast instead of the tip box.
		string text = (Application.internetReachability != NetworkReachability.NotReachable) ? StringResource.Get("NetErrorRetry") : StringResource.Get("NoNet");
		ToastView.ShowToast(text);
	}

	private void PrePageBtnClick()
	{
		this.SwitchToPreviousPage();
	}

	private void NextPageBtnClick()
	{
		this.SwitchToNextPage();
	}

	public void SetPageBtnsState(bool preEnable, bool nextEnable)
	{
		this.PrePageBtn.SetEnableDisable(preEnable);
		this.NextPageBtn.SetEnableDisable(nextEnable);
	}

	public void SetPageBtnsDisplay(bool preActive, bool nextActive)
	{
		this.PrePageBtn.gameObject.SetActive(preActive);
		this.NextPageBtn.gameObject.SetActive(nextActive);
	}

	/// <summary>
	/// Replaces the catalog contents and sets the total count to the list size. A null list is
	/// logged and ignored, so the current contents stay as they are.
	/// </summary>
	public void UpdateFirstRootCategoryList(List<PageItemData> catalogListData)
	{
		if (catalogListData == null)
		{
			VRLogger.LogError("gcj : columnListData == null", null);
			return;
		}
		this.CatalogList.Reset();
		if (this.CatalogList != null)
		{
			this.CatalogList.Datas = catalogListData;
		}
		else
		{
			VRLogger.LogError("gcj : Update poster grid list data failed.Poster grid list has not init", null);
		}
		this.CatalogList.SetTotalCount(catalogListData.Count);
	}

	/// <summary>
	/// Deselects every item, then selects the one at index. Each PageItem is cast to ChannelItem,
	/// and index must fall within PageItems; fireEvt is passed through to SetSelected.
	/// </summary>
	public void FirstRootCategoryListSelectAtIndex(int index, bool fireEvt)
	{
		foreach (PageItem pageItem in this.CatalogList.PageItems)
		{
			ChannelItem channelItem = (ChannelItem)pageItem;
			channelItem.DeSelect();
		}
		ChannelItem channelItem2 = (ChannelItem)this.CatalogList.PageItems[index];
		channelItem2.SetSelected(fireEvt);
	}

	public void UpdateColumnListData(List<PageItemData> _columnListData)
	{
		if (_columnListData == null)
		{
			VRLogger.LogError("[EPGView]: columnListData == null", null);
			return;
		}
		this.ColumnList.Reset();
		if (this.ColumnList != null)
		{
			this.ColumnList.Datas = _columnListData;
		}
		else
		{
			VRLogger.LogError("[EPGView]: Update column list data failed. Update column list  has not init", null);
		}
		this.ColumnList.SetTotalCount(_columnListData.Count);
	}

	/// <summary>
	/// Same pattern for the column list, and it also records cIndex as SelectedItemGlobalIndex,
	/// which GetCurColumnPos reports one-based.
	/// </summary>
	public void SelectColomnItemByIndex(int cIndex, bool fireEvt)
	{
		foreach (PageItem pageItem in this.ColumnList.PageItems)
		{
			ColumnItem columnItem = (ColumnItem)pageItem;
			columnItem.DeSelect();
		}
		ColumnItem columnItem2 = (ColumnItem)this.ColumnList.PageItems[cIndex];
		columnItem2.SetSelected(fireEvt);
		this.ColumnList.SelectedItemGlobalIndex = new int?(cIndex);
	}

	public void ResetColumnList()
	{
		this.NetTipBox.HidePanel();
		this.ColumnList.Reset();
	}

	public void SetCanSwitch(bool cSwitch)
	{
		this.PosterPageMgr.SetCanSwitch(cSwitch);
	}

	/// <summary>
	/// Maps the template code to the pair of layouts given to SetPageList. "1003" and "-100" use
	/// the same pair, and any unlisted code, null included, falls through to FiveMulTwo for both.
	/// </summary>
	public void UpdatePosterGridListData(List<PageItemData> posterItemDatas, string template, bool isTotalData, bool hasNextPage = true)
	{
		switch (template)
		{
		case "1000":
			this.PosterPageMgr.SetPageList(posterItemDatas, PosterListType.OnePlusOnePlusTwo, PosterListType.FiveMulTwo, isTotalData, hasNextPage);
			return;
		case "1001":
			this.PosterPageMgr.SetPageList(posterItemDatas, PosterListType.TwoMulTwo, PosterListType.ThreeMulThree, isTotalData, hasNextPage);
			return;
		case "1002":
			this.PosterPageMgr.SetPageList(posterItemDatas, PosterListType.ThreePlusOne, PosterListType.FiveMulTwo, isTotalData, hasNextPage);
			return;
		case "1003":
			this.PosterPageMgr.SetPageList(posterItemDatas, PosterListType.ThreeMulThree, PosterListType.ThreeMulThree, isTotalData, hasNextPage);
			return;
		case "1004":
			this.PosterPageMgr.SetPageList(posterItemDatas, PosterListType.FiveMulTwo, PosterListType.FiveMulTwo, isTotalData, hasNextPage);
			return;
		case "-100":
			this.PosterPageMgr.SetPageList(posterItemDatas, PosterListType.ThreeMulThree, PosterListType.ThreeMulThree, isTotalData, hasNextPage);
			return;
		}
		this.PosterPageMgr.SetPageList(posterItemDatas, PosterListType.FiveMulTwo, PosterListType.FiveMulTwo, isTotalData, hasNextPage);
	}

	/// <summary>
	/// Uses the same template-to-layout table as UpdatePosterGridListData, so preloaded pictures
	/// match the pages built later; keep the two switches in step.
	/// </summary>
	public List<string>[] PreloadGridListData(List<PageItemData> posterItemDatas, string template, bool isTotalData)
	{
		List<string>[] result;
		switch (template)
		{
		case "1000":
			result = this.PosterPageMgr.PreloadPagePic(posterItemDatas, PosterListType.OnePlusOnePlusTwo, PosterListType.FiveMulTwo, isTotalData);
			break;
		case "1001":
			result = this.PosterPageMgr.PreloadPagePic(posterItemDatas, PosterListType.TwoMulTwo, PosterListType.ThreeMulThree, isTotalData);
			break;
		case "1002":
			result = this.PosterPageMgr.PreloadPagePic(posterItemDatas, PosterListType.ThreePlusOne, PosterListType.FiveMulTwo, isTotalData);
			break;
		case "1003":
			result = this.PosterPageMgr.PreloadPagePic(posterItemDatas, PosterListType.ThreeMulThree, PosterListType.ThreeMulThree, isTotalData);
			break;
		case "1004":
			result = this.PosterPageMgr.PreloadPagePic(posterItemDatas, PosterListType.FiveMulTwo, PosterListType.FiveMulTwo, isTotalData);
			break;
		case "-100":
			result = this.PosterPageMgr.PreloadPagePic(posterItemDatas, PosterListType.ThreeMulThree, PosterListType.ThreeMulThree, isTotalData);
			break;
		default:
			result = this.PosterPageMgr.PreloadPagePic(posterItemDatas, PosterListType.FiveMulTwo, PosterListType.FiveMulTwo, isTotalData);
			break;
		}
		return result;
	}

	public void AddPosterGridListData(List<PageItemData> posterItemDatas, bool hasNextPage)
	{
		VRLogger.Log("gcj : AddPosterGridListData", null);
		this.PosterPageMgr.AddPageData(posterItemDatas, hasNextPage);
	}

	public void SetHasNextPage(bool hasNextPage)
	{
		this.PosterPageMgr.SetHasNextPage(hasNextPage);
	}

	public void CleanPosterGridList()
	{
		this.PosterPageMgr.ResetPages();
	}

	public void ResetPageNum()
	{
		this.PosterPageMgr.ResetPageNum();
	}

	/// <summary>
	/// Ignored while UIMgr reports this view as closing, so clicks during the exit do not move
	/// pages.
	/// </summary>
	public void SwitchToNextPage()
	{
		if (UIMgr.Instance.GetClosingView(AllView.EPGView))
		{
			return;
		}
		this.PosterPageMgr.GotoNextPage();
	}

	public void SwitchToPreviousPage()
	{
		if (UIMgr.Instance.GetClosingView(AllView.EPGView))
		{
			return;
		}
		this.PosterPageMgr.GotoPreviousPage();
	}

	public Transform RightRoot;

	private Vector3 uiParentPos = new Vector3(0f, 1.8f, 10f);

	private Vector3 uiParentScale = new Vector3(10f, 10f, 10f);

	private float leftRightRotAngle = 25f;

	private HistoryPanel historyPanel;

	private readonly Vector3 historyPos = new Vector3(0f, -157f, 0f);

	private string historyPanelPath = "prefab/Items/HistoryPanel";

	/// <summary>
	/// Entry and exit animations scale between 0.7 and 1 over 0.3 seconds.
	/// </summary>
	private const float animScale = 0.7f;

	private const float animTime = 0.3f;

	private const string TAG = "[EPGView]: ";

	private UITexture[] tex;

	private CanvasGroup canvasgroup;

	[HideInInspector]
	public AccountInfoCtrl AccountInfo;

	private string itemPath = "Prefab/Items/";

	private const string accountInfoPath = "AccountInfoItem";

	private const string aboutBtnPath = "AboutBtn";

	private const string personalCenterBtnPath = "PersonalCenterBtn";

	/// <summary>
	/// Set while an enter or exit tween group runs; SetTweenEnd clears both together.
	/// </summary>
	private bool onEnterAnim;

	private bool onExitAnim;

	private HWTweenGroup tweenGroup;

	public Transform ListRoot;

	public Transform Mask;

	public PageChangeBtn PrePageBtn;

	public PageChangeBtn NextPageBtn;

	[HideInInspector]
	public PosterListPageMgr PosterPageMgr;

	[HideInInspector]
	public ListNetTipBox NetTipBox;

	private LocalVideoSettingButton localVideoSettingButton;

	private string localVideoSettingButtonPath = "LocalVideoSettingBtn";

	private string catalogListPath = "Panel_ Catalog";

	private string columnListPath = "Panel_ LeftColumn";

	private string posterPageMgrPath = "Panel_List";

	private string listNetTipBoxPath = "ListNetTipBox";

	/// <summary>
	/// Zero-based index of the current poster page, as last reported by
	/// PosterPageMgr.OnPageChanged.
	/// </summary>
	private int curPageNum;
}
