/*
 * Carries one image request: its url, an optional target size, and success and failure delegates
 * that both callers and ImageDownloader add to. OnComplete and OnImageDownloadFailed first notify
 * an optional listener and then invoke the matching delegate, clearing it afterwards so the same
 * handlers are not invoked by a later call. TaskTexture holds the loaded texture, and the
 * downloader's timeout looks at it to decide whether the task still counts as pending.
 */
using System;
using UnityEngine;

public class ImageDownloadTask
{
    //结果回调
    public Action<string, Texture> ActionUrlTex;
    public Action<string> ActionFailure;
    public int Width;
    public int Height;

    private ImageDownloadListener listener;
    private ImageDownloader imageDownloader;
    private Texture taskTexture;
    private string url;

    /// <summary>
    /// This constructor adds no delegates; Width and Height stay 0, which the downloader treats as
    /// no target size.
    /// </summary>
    public ImageDownloadTask(ImageDownloader imageDownloader, string url)
    {
        this.imageDownloader = imageDownloader;
        this.url = url;
    }

    public ImageDownloadTask(ImageDownloader imageDownloader, string url, Action<string, Texture> success, Action<string> failure, int width = 0, int height = 0)
    {
        this.imageDownloader = imageDownloader;
        this.url = url;
        ActionUrlTex += success;
        ActionFailure += failure;
        Width = width;
        Height = height;
    }

    public ImageDownloadListener Listener
    {
        set
        {
            this.listener = value;
        }
    }

    public String Url
    {
        get
        {
            return url;
        }
    }

    public Texture TaskTexture
    {
        get
        {
            return taskTexture;
        }

        set
        {
            taskTexture = value;
        }
    }

    public void OnComplete(Texture2D texture2D)
    {
        // A null texture is only logged; the listener and the success delegate still receive null.
        if (texture2D == null)
        {
            VRLogger.LogError("texture OnComplete:texture2D ==null");
        }
        if (listener != null)
        {
            listener.OnComplete(texture2D);
        }
        if (ActionUrlTex != null)
        {
            ActionUrlTex(url, texture2D);
            ActionUrlTex = null;
        }
        else
        {
            VRLogger.LogError("texture OnComplete:ActionUrlTex == null");
        }
    }

    public void OnImageDownloadFailed()
    {
        if (listener != null)
        {
            listener.OnImageDownloadFailed();
        }
        if (ActionFailure != null)
        {
            ActionFailure(url);
            ActionFailure = null;
        }
    }

    public void StopListen()
    {
        imageDownloader.StopListen(this);
    }
}
