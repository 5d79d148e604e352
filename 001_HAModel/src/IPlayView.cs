/*
 * Declares the play page surface: the recommended-video list, the episode (anthology) panel,
 * detail text, collection, screen and video format, player state callbacks and the download-speed
 * display. Several methods take IEventParams and so match the EventDelegate signature, which lets
 * them be registered with an IEventDispatcher.
 */
using System;
public interface IPlayView
{
    // 更新推荐视频列表
    void UpdateRecommendVideoListData(PosterListData recommendVideoListData);
    
        // 获取推荐视频的数量
        int GetRecommendVideoSize();
    
        // 关闭选集界面
        void CloseAnthologyView();
    
        // 进入界面事件
        event System.Action<IEventParams> OnEnterEventHandler;
    
        // IPlayView.SetScreen
        void SetScreen(IEventParams IE);
    
        /// <summary>
        /// Read and written by callers; SetVideoFormat separately takes a VideoMode and whether the
        /// source is local.
        /// </summary>
        VideoFormat currentVideoFormat { get; set; }
    
        void SetVideoFormat(VideoMode videomode, bool local);

        void SetVideoCompletionInit();

        /// <summary>
        /// 画中画 进度条重置
        /// </summary>
        /// <param name="ie"></param>
        void OnEndSeek(IEventParams ie);

        void AnthologyButtonOpen();
        void AnthologyButtonClose();
        /// <summary>
        /// Takes every detail field as a string except playTimes, which is a long.
        /// </summary>
        void TVDetailsPageInit(string moviename, string gradeText, string gradeType, long playTimes, string yearText, string themeText, string countryText, string directorNameText, string actorNameText, string describeText);

        // 用于收藏
        void InitCollection(string vodId);

        // 用于选集按钮
        void AnthologyViewSetCurrentID(int id);

        /// <summary>
        /// Getters for the episode panel's current and maximum indices, paired with
        /// AnthologyViewSetCurrentID and AnthologyViewInit.
        /// </summary>
        int AnthologyViewGetCurrentID();

        int AnthologyViewGetMaxNum();

        void AnthologyViewInit(int max);

        void ResetAnthlogyCurrentID();

        void SetIsPlayVideo(PlayVideoType playtype);

        bool GetIsPlay360();

        void SetIsIgnoreBookmark(bool isignore);

        void SetOnPrepared();

        void SetOnError();

        void OnClickBtnOpenEpisodesPanel(LanroVel.VolumeInfo[] volumeinfos);

        VideoPlayBtn CurrentVideoPlayBtn { get; }

        /// <summary>
        /// Property holding a callback that takes V007V018Action; callers can replace it.
        /// </summary>
        System.Action<V007V018Action> HAReturnAction { get; set; }

        /// <summary>
        /// 获取当前View的实际高度
        /// </summary>
        /// <returns>The local height.</returns>
        int GetLocalHeight();

        /// <summary>
        /// Gets the local width.
        /// </summary>
        /// <returns>The local width.</returns>
        int GetLocalWidth();

        /// <summary>
        /// 开始显示视频下载速度
        /// </summary>
        /// <param name="IE">I e.</param>
        void StartShowDownLoadSpeed(IEventParams IE);

        /// <summary>
        /// 结束显示视频下载速度
        /// </summary>
        /// <param name="IE">I e.</param>
        void StopShowDownLoadSpeed(IEventParams IE);
    }
