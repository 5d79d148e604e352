/*
 * Stores two-dimensional arrays of video names, paths, thumbnail textures and two int grids. It
 * returns three of them through getters and sends a video-info request to JavaToUnityManager after
 * setting the stop-push flag.
 */
using UnityEngine;

public class FileVideoInfo : MonoBehaviour
{
    public int[,] hVideo;
    public bool[,] IsImageHoldComplete;
    private bool isStopPush;
    public int Length;
    private int loadIndex;
    public Texture2D[,] TextureImages;
    public string[,] Videoname;
    public string[,] VideoPath;
    public int[,] wVideo;
    private const int eachPageNum = 9;
    
    public Texture2D[,] GetImage()
    {
        return this.TextureImages;
    }

    public string[,] GetVideoname()
    {
        return this.Videoname;
    }

    public string[,] GetVideoPath()
    {
        return this.VideoPath;
    }

    public void SetIsStopPush(bool isStopPush)
    {
        this.isStopPush = isStopPush;
    }

    public void GetVideoLength(IEventParams IE)
    {
        // The stop-push flag is raised before the request is made; the IE argument is not used.
        this.SetIsStopPush(true);
        JavaToUnityManager.instance.GetVideoInfo();
    }
}
