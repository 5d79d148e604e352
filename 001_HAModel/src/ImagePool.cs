/*
 * Keeps loaded textures in a url-keyed cache with reference counts, on top of ImageDownloader.
 * LoadImage serves a cached texture through a new task completed via Loom, or starts a download
 * whose success handler CreateImagePool adds an entry with refcount 1; releaseImage lowers the
 * count. PreloadImage marks or downloads a list of urls as preloaded, unmarking the entries it
 * added on earlier calls. After each new entry and each preload call, PoolMemoryManager counts
 * width times height times 4 bytes per texture and, past the limits, drops unreferenced entries
 * first and recent-use order last.
 */
using UnityEngine;
using System.Collections.Generic;
using PluginsTools;
using System;

public class ImagePools : MonoBehaviour
{
    private static ImagePools instance;
    List<ImagePool> ListPreload = new List<ImagePool>();
    Dictionary<string, ImagePool> DicUrlPool = new Dictionary<string, ImagePool>();
    //内存阈值
    int MemoryLimitLevel1 = 80 << 20;
    /// <summary>
    /// 160 &lt;&lt; 20 is 167,772,160 bytes, twice the first limit of 80 &lt;&lt; 20 = 83,886,080
    /// bytes.
    /// </summary>
    int MemoryLimitLevel2 = 160 << 20;
    string TAG_IMAGEPOOL = "TAG_IMAGEPOOL: ";

    public static ImagePools Instance
    {
        get
        {
            // If nothing has set instance yet, first access creates a GameObject named ImagePools
            // and adds this component to it.
            if (instance == null)
            {
                GameObject go = new GameObject();
                go.name = "ImagePools";
                instance = go.AddComponent<ImagePools>();
            }
            return instance;
        }
    }

    //load images
    public ImageDownloadTask LoadImage(string url, int width = 0, int height = 0)
    {
        // A null or empty url returns null and no callback runs.
        if (string.IsNullOrEmpty(url))
        {
            VRLogger.LogError(TAG_IMAGEPOOL + "ImageDownloader null url");
            return null;
        }

        ImageDownloadTask task = null;
        if (DicUrlPool.ContainsKey(url))
        {
            ImagePool imagePool = DicUrlPool[url];
            VRLogger.Log(TAG_IMAGEPOOL + "find texture");
            // A cache hit makes a new task and never calls CreateImagePool, so refcount is
            // raised here.
            imagePool.refcount++;
            // mTime records the last use, which level 3 clean-up sorts on.
            imagePool.mTime = Time.time;
            task = MemoryTexture(url, imagePool.mTexture);
        }
        else
        {
            VRLogger.Log(TAG_IMAGEPOOL + "not find texture");
            // Only a success callback is given, so a failed download caches nothing. A second
            // LoadImage for a url still downloading joins the same task and adds CreateImagePool
            // again, so it runs twice: once creating the entry at refcount 1, once raising it to
            // 2.
            task = ImageDownloader.Instance.Download(url, CreateImagePool, null, width, height);
        }
        return task;
    }

    //释放图片
    public void releaseImage(string url)
    {
        // Unknown urls are ignored. The count is not clamped: more releases than loads take it
        // below 0, and levels 1 and 2 then pass the entry over because they look for exactly 0.
        if (DicUrlPool.ContainsKey(url))
        {
            ImagePool imagePool = DicUrlPool[url];
            imagePool.refcount--;
            imagePool.mTime = Time.time;
            VRLogger.Log(TAG_IMAGEPOOL + "releaseImage");
        }
    }

    private void CreateImagePool(string url, Texture texture)
    {
        if (DicUrlPool.ContainsKey(url))
        {
            DicUrlPool[url].refcount++;
            DicUrlPool[url].mTime = Time.time;
            return;
        }
        VRLogger.Log(TAG_IMAGEPOOL + "CreateImagePool");
        ImagePool item = new ImagePool(url, texture);
        item.refcount++;
        item.mTime = Time.time;
        DicUrlPool.Add(url, item);
        // Memory is checked only when an entry is created here or a preload list is set, not when
        // refcounts change.
        PoolMemoryManager();
    }

    //内存管理
    private void PoolMemoryManager()
    {
        // Example: 90 MB cached passes level 1 (80 MB); if dropping unreferenced, non-preloaded
        // entries brings it under 160 MB, levels 2 and 3 don't run.
        int memory = GetPoolMemory();
        if (memory > MemoryLimitLevel1)
        {
            // Bytes times 0.001 twice gives decimal megabytes, so 90,000,000 bytes logs as 90.
            VRLogger.LogWarning(TAG_IMAGEPOOL + "LV1 more than MemoryLimit:" + memory * 0.001f * 0.001f);
            ClearImagePoolsLevel1();
        }
        // Measured again because level 1 may have removed entries.
        memory = GetPoolMemory();
        if (memory > MemoryLimitLevel2)
        {
            VRLogger.LogWarning(TAG_IMAGEPOOL + "LV2 more than MemoryLimit:" + memory * 0.001f * 0.001f);
            ClearImagePoolsLevel2();
            // After level 2, anything still above the first limit goes to level 3, which can drop
            // referenced and preloaded entries.
            memory = GetPoolMemory();
            if (memory > MemoryLimitLevel1)
            {
                VRLogger.LogWarning(TAG_IMAGEPOOL + "LV3 more than MemoryLimit:" + memory * 0.001f * 0.001f);
                ClearImagePoolsLevel3();
            }
        }
    }

    //预加载
    public void PreloadImage(List<string> urlList, List<string> List_Width = null, List<string> List_Height = null)
    {
        // Previous preload marks are cleared first, so only entries from this call are protected
        // from level 1.
        ClearPreloadList();
        // Sizes are used only when both lists exist and all three counts match; otherwise every
        // url is requested without a size. Sizes arrive as strings and int.Parse throws on text
        // that isn't a number.
        bool HasWidthAndHeight = (List_Width != null) && (List_Height != null) && (List_Height.Count == List_Width.Count) && (List_Width.Count == urlList.Count);
        for (int i = 0; i < urlList.Count; i++)
        {
            string url = urlList[i];
            if (DicUrlPool.ContainsKey(url))
            {
                ImagePool imagePool = DicUrlPool[url];
                imagePool.isPreLoad = true;
                ListPreload.Add(imagePool);
            }
            else
            {
                if (HasWidthAndHeight)
                {
                    // Preloads skip LoadImage and use PreloadTaskOnComplete, so a new entry starts
                    // at refcount 0 and only its preload mark shields it from level 1.
                    ImageDownloadTask task = ImageDownloader.Instance.Download(url, PreloadTaskOnComplete, null, int.Parse(List_Width[i]), int.Parse(List_Height[i]));
                }
                else 
                {
                    ImageDownloadTask task = ImageDownloader.Instance.Download(url, PreloadTaskOnComplete, null, 0, 0);
                }
            }
        }
        // This runs before the queued downloads finish, so it sees only textures already cached.
        PoolMemoryManager();
    }

    private void PreloadTaskOnComplete(string url, Texture tex)
    {
        // An entry that already exists, for example one made by CreateImagePool, is only marked
        // and not added to ListPreload, so ClearPreloadList will not unmark it.
        if (DicUrlPool.ContainsKey(url))
        {
            DicUrlPool[url].isPreLoad = true;
            return;
        }
        ImagePool imagePoolInfo = new ImagePool(url, tex);
        imagePoolInfo.isPreLoad = true;
        ListPreload.Add(imagePoolInfo);
        DicUrlPool.Add(url, imagePoolInfo);
    }

    //清空预加载
    private void ClearPreloadList()
    {
        if (ListPreload.Count != 0)
        {
            for (int i = 0; i < ListPreload.Count; i++)
            {
                ListPreload[i].isPreLoad = false;
            }
        }
    }

    //1级清除 引用计数为0并且isload为false的
    private void ClearImagePoolsLevel1()
    {
        List<ImagePool> Templist = new List<ImagePool>();
        foreach(ImagePool item in DicUrlPool.Values)
        {
            if (item.refcount == 0 && !item.isPreLoad)
            {
                Templist.Add(item);
            }
        }
        if (Templist.Count == 0)
        {
            VRLogger.LogDebug(TAG_IMAGEPOOL + "LV1 no image can clean");
            return;
        }
        // The starting total is the memory of referenced or preloaded entries, which stay;
        // candidates are then weighed by ClearImagePoolsList.
        ClearImagePoolsList(Templist, GetPoolMemoryByRefAndPreload());
        VRLogger.LogDebug(TAG_IMAGEPOOL + "LV1 ClearImagePools success!image count:" + DicUrlPool.Count);
    }

    //2级清除 引用计数为0的
    private void ClearImagePoolsLevel2()
    {
        List<ImagePool> Templist = new List<ImagePool>();
        foreach (ImagePool item in DicUrlPool.Values)
        {
            if (item.refcount == 0)
            {
                Templist.Add(item);
            }
        }
        if (Templist.Count == 0)
        {
            VRLogger.LogDebug(TAG_IMAGEPOOL + "LV2 no image can clean");
            return;
        }
        // Level 2 starts from referenced memory only, so preloaded entries with refcount 0 become
        // candidates too.
        ClearImagePoolsList(Templist, GetPoolMemoryByRef());
        VRLogger.LogDebug(TAG_IMAGEPOOL + "LV2 ClearImagePools success!image count:" + DicUrlPool.Count);
    }

    //3级清除
    private void ClearImagePoolsLevel3()
    {
        List<ImagePool> Templist = new List<ImagePool>();
        Templist.AddRange(DicUrlPool.Values);
        // Newest mTime first, so the most recently used entries are the ones kept.
        Templist.Sort((v1, v2) => { return (v2.mTime.CompareTo(v1.mTime)); } );
        // Starting from 0 with every entry as a candidate means referenced and preloaded textures
        // are dropped too once the newest ones fill the budget.
        ClearImagePoolsList(Templist, 0);
        VRLogger.LogDebug(TAG_IMAGEPOOL + "LV3 ClearImagePools success!image count:" + DicUrlPool.Count);
    }

    private void ClearImagePoolsList(List<ImagePool> list, int memory)
    {
        int NowMemory = memory;
        for (int i = 0; i < list.Count; i++)
        {
            ImagePool tempItem = list[i];
            // Candidates are kept in list order, adding their size, until the running total
            // exceeds 0.8 times 80 MB, 67,108,864 bytes; every later candidate is removed.
            // Example: starting at 50 MB with 10 MB candidates, two are kept (60, then 70 MB) and
            // the rest removed.
            if (NowMemory > MemoryLimitLevel1 * 0.8f)
            {
                tempItem.mTexture = null;
                if (DicUrlPool.ContainsKey(tempItem.url))
                {
                    DicUrlPool.Remove(tempItem.url);
                }
            }
            else
            {
                NowMemory += tempItem.mTexture.width * tempItem.mTexture.height * 4;
            }
        }
        list.Clear();
        // Removing entries only drops the cache's references; unloading unused assets and
        // collecting afterwards is what can free the texture memory.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    //内存计数器
    private int GetPoolMemory()
    {
        // A 1024 by 1024 texture counts as 1024 * 1024 * 4 = 4,194,304 bytes; the estimate assumes
        // 4 bytes per pixel and counts no mipmaps.
        int Memory = 0;
        foreach (ImagePool item in DicUrlPool.Values)
        {
            if (item.mTexture != null)
            {
                Memory += item.mTexture.width * item.mTexture.height * 4;
            }
        }
        return Memory;
    }

    //在引用内存计数
    private int GetPoolMemoryByRefAndPreload()
    {
        int Memory = 0;
        foreach (ImagePool item in DicUrlPool.Values)
        {
            if (item.mTexture != null)
            {
                if (item.isPreLoad || item.refcount != 0)
                {
                    Memory += item.mTexture.width * item.mTexture.height * 4;
                }
            }
        }
        return Memory;
    }

    private int GetPoolMemoryByRef()
    {
        int Memory = 0;
        foreach (ImagePool item in DicUrlPool.Values)
        {
            if ((item.mTexture != null) && (item.refcount != 0))
            {
                Memory += item.mTexture.width * item.mTexture.height * 4;
            }
        }
        return Memory;
    }

    private ImageDownloadTask MemoryTexture(string url, Texture memoryTexture)
    {
        // The task is created outside ImageDownloader's queues, so it gets no timeout and no
        // bookkeeping handlers, only the texture and Loom's later OnComplete call.
        ImageDownloadTask task = new ImageDownloadTask(ImageDownloader.Instance, url);
        task.TaskTexture = memoryTexture;
        LoomTask loomTask = new LoomTask() { Action = OnGetMemoryTexture, Data = task };
        Loom.QueueOnMainThread(loomTask);
        return task;
    }

    private void OnGetMemoryTexture(object userData)
    {
        ImageDownloadTask task = userData as ImageDownloadTask;
        // The texture is passed on as Texture2D; any other Texture type arrives as null.
        task.OnComplete(task.TaskTexture as Texture2D);
    }
}

/// <summary>
/// One cache entry: refcount 0 with isPreLoad false makes it a level 1 candidate, and mTime, the
/// Time.time of its last creation, load or release, orders level 3.
/// </summary>
public class ImagePool
{
    //引用计数
    public int refcount;
    public Texture mTexture;
    public float mTime;
    public string url;
    public bool isPreLoad;

    /// <summary>
    /// refcount starts at 0; the creator raises it or sets isPreLoad.
    /// </summary>
    public ImagePool(string url, Texture texture)
    {
        mTexture = texture;
        this.url = url;
    }
}
