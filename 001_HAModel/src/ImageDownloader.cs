/*
 * Queues image requests and turns them into Texture2D objects. Download(url, ...) merges a request
 * for a url already known into its task, otherwise records the task in DicUrlTask and enqueues it,
 * and Update moves waiting tasks into the loading list while fewer than taskLoadCount are loading.
 * Each started task gets a timeout coroutine and handlers that remove it from both collections on
 * success or failure. Remote http(s) urls and local paths starting with "/" are each resolved to a
 * file path through the video SDK helper, and LoadLocalExistImage reads that file after checking
 * that it exists and is within the size limit.
 */
using UnityEngine;
using PluginsTools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Model;

public class ImageDownloader : MonoBehaviour
{
    private static ImageDownloader instance = null;
    private static IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();
    private const string VideoSDKGetThumbByPaths = "getThumbByPaths";
    private const string VideoSDKDownLoadImage = "downLoadImage";
    private const string TAG = "ImageDownloader:";

    //七国八胡内存2M
    private long maxTextureSize = 2 * 1024 * 1024;

    /// <summary>
    /// Keyed by url, a task stays here from acceptance until its success or failure handler removes
    /// it, so it covers both waiting and loading tasks and is what merges repeated urls.
    /// </summary>
    Dictionary<string, ImageDownloadTask> DicUrlTask = new Dictionary<string, ImageDownloadTask>();
    //下载队列
    List<ImageDownloadTask> ListLoadingTask = new List<ImageDownloadTask>();
    //等待队列
    Queue<ImageDownloadTask> ListWaitingTask = new Queue<ImageDownloadTask>();
    //下载数量
    int taskLoadCount = 10;
    //任务超时时间 30S
    int taskOvertime = 30;

    protected void Awake()
    {
        // Each Awake replaces the static instance. InvokeRepeating calls ShowListLoadingTaskDebug
        // by name at once and then every 5 seconds.
        instance = this;
        InvokeRepeating("ShowListLoadingTaskDebug", 0f, 5f);
    }

    void Update()
    {
        if (ListWaitingTask.Count == 0)
        {
            return;
        }
        if (ListLoadingTask.Count < taskLoadCount)
        {
            ImageDownloadTask task = null;
            // Example: with taskLoadCount 10 and 7 tasks loading, up to 3 tasks start this frame;
            // the inner check stops early if the queue runs dry.
            int freeTaskCount = taskLoadCount - ListLoadingTask.Count;
            for (int i = 0; i < freeTaskCount; i++)
            {
                if (ListWaitingTask.Count == 0)
                {
                    break;
                }
                task = ListWaitingTask.Dequeue();
                Download(task);
            }
        }
    }

    private void ShowListLoadingTaskDebug()
    {
        if (ListLoadingTask.Count == 0)
        {
            return;
        }
        VRLogger.LogDebug(TAG + "ListLoadingTask.count:" + ListLoadingTask.Count);
        for (int i = 0; i < ListLoadingTask.Count; i++)
        {
            VRLogger.LogDebug(TAG + "url:" + ListLoadingTask[i].Url);
        }
    }

    private IEnumerator DeleteOvertimeTask(ImageDownloadTask task)
    {
        // A task counts as timed out only if no texture was stored by then; LoadLocalImage sets
        // TaskTexture before OnComplete, so a finished task is left alone.
        yield return new WaitForSeconds(taskOvertime);
        if (task.TaskTexture == null)
        {
            VRLogger.LogDebug(TAG + "DeleteOvertimeTask:" + task.Url);
            task.OnImageDownloadFailed();
        }
    }

    public static ImageDownloader Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Overload with no callbacks and no target size.
    /// </summary>
    public ImageDownloadTask Download(string url)
    {
        return Download(url, null, null, 0, 0);
    }
    
    void Download(ImageDownloadTask task)
    {
        // The task is listed as loading before any lookup starts, so that every outcome, including
        // the invalid url case below, can remove it through TaskFailureOnComplete.
        ListLoadingTask.Add(task);
        VRLogger.LogDebug(TAG + "Download:" + task.Url);
        Coroutine timeoutCoroutine = this.StartCoroutine(DeleteOvertimeTask(task));
        // These handlers are appended after the caller's callbacks from the constructor, so
        // callers run first and the bookkeeping and timeout stop follow.
        task.ActionUrlTex += TaskSuccessOnComplete;
        task.ActionUrlTex += (string x, Texture y) =>
        {
            VRLogger.LogDebug(TAG + "ActionUrlTex：StopCoroutine");
            // Stopping the timeout on success keeps it from reporting a failure for this task
            // later.
            this.StopCoroutine(timeoutCoroutine);
        };
        task.ActionFailure += TaskFailureOnComplete;
        task.ActionFailure += (string x) =>
        {
            VRLogger.LogDebug(TAG + "ActionFailure：StopCoroutine");
            this.StopCoroutine(timeoutCoroutine);
        };
        if (task.Url.StartsWith("http://") || task.Url.StartsWith("https://"))
        {
            DownloadRemoteImage(task);
        }
        else if (task.Url.StartsWith("/"))
        {
            DownloadLocalImage(task);
        }
        else
        {
            VRLogger.LogError("ImageDownloader::Invalid url");
            task.OnImageDownloadFailed();
        }
    }

    /// <summary>
    /// Success and failure remove the task the same way, so success reuses the failure handler.
    /// </summary>
    void TaskSuccessOnComplete(string url, Texture tex)
    {
        TaskFailureOnComplete(url);
    }

    void TaskFailureOnComplete(string url)
    {
        // If the url is no longer tracked, for example after an earlier handler already removed
        // it, only an error is logged.
        if (DicUrlTask.ContainsKey(url))
        {
            ImageDownloadTask TempTask = DicUrlTask[url];
            ListLoadingTask.Remove(TempTask);
            DicUrlTask.Remove(url);
            TempTask = null;
            VRLogger.LogDebug("DicUrlTask:OnComplete");
        }
        else
        {
            VRLogger.LogError("DicUrlTask::Invalid url");
        }
    }

    public ImageDownloadTask Download(string url, Action<string, Texture> SuccessCallBack, Action<string> FailureCallBack, int width = 0, int height = 0)
    {
        ImageDownloadTask task = null;
        // A null url skips the lookup, since a Dictionary can't hold a null key. A repeated url
        // returns the existing task with the new callbacks added, so one load serves every caller
        // and the later width and height are ignored.
        if (url != null && DicUrlTask.ContainsKey(url))
        {
            VRLogger.LogDebug("Download has same url:" + url);
            task = DicUrlTask[url];
            task.ActionUrlTex += SuccessCallBack;
            task.ActionFailure += FailureCallBack;
            return task;
        }
        task = new ImageDownloadTask(this, url, SuccessCallBack, FailureCallBack, width, height);
        // A null or empty url runs the failure callback right away, returns null and queues
        // nothing.
        if (string.IsNullOrEmpty(url))
        {
            VRLogger.LogError("ImageDownloader null url");
            task.OnImageDownloadFailed();
            return null;
        }
        // The url can't already be a key here, because a known url returned above.
        DicUrlTask.Add(task.Url, task);
        ListWaitingTask.Enqueue(task);
        return task;
    }

    /// <summary>
    /// Wraps a texture already in memory in a new task that is not tracked, queued or timed, and
    /// has Loom run OnGetMemoryTexture with it.
    /// </summary>
    private ImageDownloadTask MemoryTexture(string url, Texture memoryTexture)
    {
        ImageDownloadTask task = new ImageDownloadTask(this, url);
        task.TaskTexture = memoryTexture;
        MemoryTexture(task);
        return task;
    }

    private void MemoryTexture(ImageDownloadTask task)
    {
        LoomTask loomTask = new LoomTask() { Action = OnGetMemoryTexture, Data = task };
        Loom.QueueOnMainThread(loomTask);
    }

    private void OnGetMemoryTexture(object userData)
    {
        ImageDownloadTask task = userData as ImageDownloadTask;
        if (task == null)
        {
            return;
        }
        // The texture is passed on as Texture2D; any other Texture type arrives as null.
        task.OnComplete(task.TaskTexture as Texture2D);
    }

    /// <summary>
    /// A task made here is not added to DicUrlTask or the queues and gets no timeout.
    /// </summary>
    private ImageDownloadTask DownloadLocalImage(string url)
    {
        ImageDownloadTask task = new ImageDownloadTask(this, url);
        DownloadLocalImage(task);
        return task;
    }

    private void DownloadLocalImage(ImageDownloadTask task)
    {
        // The video SDK looks up the thumbnail for the local file; its reply reaches
        // OnGetLocalVideoImage with the task as user data.
        VideoSDKManager.GetVideoSDKHelper().Call(VideoSDKGetThumbByPaths, OnGetLocalVideoImage, task, task.Url);
    }

    private void OnGetLocalVideoImage(string result, long callIndex, object userData)
    {
        ImageDownloadTask task = userData as ImageDownloadTask;
        if (task == null)
        {
            return;
        }
        // Only the first entry's thumbPath is used; a null reply, missing data or an empty array
        // fails the task.
        LocalVideos localVideos = JsonUtility.FromJson<LocalVideos>(result);
        if (localVideos == null || localVideos.data == null || localVideos.data.Length == 0)
        {
            task.OnImageDownloadFailed();
            VRLogger.LogWarning("OnGetLocalVideoImage:: [" + task.Url + "] thumb get failed");
            return;
        }
        LoadLocalExistImage(localVideos.data[0].thumbPath, task);
    }

    private ImageDownloadTask DownloadRemoteImage(string url)
    {
        ImageDownloadTask task = new ImageDownloadTask(this, url);
        DownloadRemoteImage(task);
        return task;
    }

    private void DownloadRemoteImage(ImageDownloadTask task)
    {
        // Either dimension 0 means no size is passed to the SDK; for example 320 by 0 requests the
        // default size.
        if ((task.Height == 0) || (task.Width == 0))
        {
            videoSDKHelper.Call(VideoSDKDownLoadImage, OnDownloadRemoteImageComplete, task, task.Url);
        }
        else
        {
            videoSDKHelper.Call(VideoSDKDownLoadImage, OnDownloadRemoteImageComplete, task, task.Url, task.Width, task.Height);
        }
    }

    private void OnDownloadRemoteImageComplete(string result, long callIndex, object userData)
    {
        ImageDownloadTask task = userData as ImageDownloadTask;
        VRLogger.LogDebug("ImageDownloader:OnDownloadRemoteImageComplete:" + task.Url);
        if (task == null)
        {
            VRLogger.LogWarning("task == null");
            return;
        }
        // The SDK reply is JSON; a null or empty path in it means the download failed.
        ImageDownloadInfo imageDownloadInfo = JsonUtility.FromJson<ImageDownloadInfo>(result);
        if (imageDownloadInfo.path == null || imageDownloadInfo.path.Equals(string.Empty))
        {
            task.OnImageDownloadFailed();
            VRLogger.LogWarning("Image download failed");
            return;
        }
        LoadLocalExistImage(imageDownloadInfo.path, task);
    }

    private void LoadLocalExistImage(string path, ImageDownloadTask task)
    {
        VRLogger.LogDebug("ImageDownloader:LoadLocalExistImage:" + task.Url);
        // Both SDK paths end here with a file on disk, which must exist before it is read.
        if (!File.Exists(path)) {
            VRLogger.Log("File not exist!");
            task.OnImageDownloadFailed();
            return;
        }

        FileInfo file = new FileInfo(path);
        long length = file.Length;
        // The limit is on file length on disk, 2 * 1024 * 1024 = 2,097,152 bytes: a 3 MB file is
        // refused, while a 1 MB compressed image passes and may decode to far more texture memory.
        if (length > maxTextureSize)
        {
            task.OnImageDownloadFailed();
            VRLogger.Log("Local Image too large! do not load!");
            return;
        }

        StartCoroutine(LoadLocalImage(path, task));
    }

    private IEnumerator LoadLocalImage(string path, ImageDownloadTask task)
    {
        using (WWW www = new WWW("file://" + path))
        {
            // Wait for download to complete
            yield return www;

            // assign texture
            if (www != null)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    // note that a texture's memory size is W*H*4 bytes, which means that
                    // a 2048*2048 texture uses 16MB(2048*2048*4/1024/1024 = 16) memory
                    Texture2D texture = new Texture2D(0, 0);
                    // LoadImageIntoTexture replaces the 0 by 0 placeholder with the image's own
                    // size and format.
                    www.LoadImageIntoTexture(texture);
                    texture.Apply(false, true);          // set makeNoLongerReadable = true to release readable temp memory
                    // A side under 64 pixels fails the task; for example 128 by 32 is dropped.
                    if (texture.width < 64 || texture.height < 64)
                    {
                        // width or height too small, drop it;
                        task.OnImageDownloadFailed();
                        VRLogger.Log("ImageDownloader:LoadLocalImage failed texture too small!");
                    }
                    else
                    {
                        // TaskTexture is set before OnComplete so a timeout coroutine still
                        // running sees a texture and does nothing.
                        task.TaskTexture = texture;
                        task.OnComplete(texture);
                    }
                }
                else
                {
                    task.OnImageDownloadFailed();
                    VRLogger.Log("ImageDownloader:LoadLocalImage failed [" + www.error + "]");
                }
            }
            else
            {
                task.OnImageDownloadFailed();
                VRLogger.Log("ImageDownloader:LoadLocalImage failed create WWW failed");
            }
        }
    }

    public void StopListen(ImageDownloadTask task)
    {
    }
}
