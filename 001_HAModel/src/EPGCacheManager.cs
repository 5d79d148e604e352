/*
 * Caches root category info per category id in one static dictionary shared by every instance and
 * returns it through a callback. RecordCategInfo writes entries, HasCache checks for one, and
 * GetRootCategInfo reads one, passing null when the id is absent. The callback runs synchronously,
 * before GetRootCategInfo returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class EPGCacheManager : MonoBehaviour
{

    const string TAG = "[EPGCacheManager:] ";
    private static EPGCacheManager instance;

    /// <summary>
    /// Being static, entries outlive any single component and are shared by all of them.
    /// </summary>
    public static Dictionary<string, LanroVel.RootCategoryInfo> categoryInfoDic = new Dictionary<string, LanroVel.RootCategoryInfo>();

    [HideInInspector]
    public List<string> UrlList = new List<string>();
    [HideInInspector]
    public List<string> UrlWidth = new List<string>();
    [HideInInspector]
    public List<string> UrlHeight = new List<string>();
    public int RemainRequestCount;

    public static EPGCacheManager Instance
    {
        get
        {
            // The getter searches the scene on every access and creates a new object only when
            // none is found.
            instance = FindObjectOfType<EPGCacheManager>();

            if (instance == null)
            {
                GameObject obj = new GameObject("EPGCacheManager");
                instance = obj.AddComponent<EPGCacheManager>();
            }

            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public long GetRootCategInfo(string categoryId, System.Action<LanroVel.RootCategoryInfo, long> callbackActionWithUserData)
    {
        VRLogger.Log("[EPGCacheManager:] GetRootCategInfo from localCache.");
        // A new index is taken even on a miss, and the same value goes to the callback and the
        // caller.
        long index = PluginsTools.VideoSDKCallIndexer.NewIndex();
        if (categoryInfoDic.ContainsKey(categoryId))
        {
            VRLogger.LogDebug("[EPGCacheManager:] Has cache in categoryInfoDic");
            callbackActionWithUserData(categoryInfoDic[categoryId], index);
            VRLogger.LogDebug(TAG + categoryInfoDic[categoryId].ToString());
        }
        else
        {
            VRLogger.LogDebug("[EPGCacheManager:] No cache in categoryInfoDic");
            callbackActionWithUserData(null, index);
        }
        return index;
    }

    public static void RecordCategInfo(string categoryId, LanroVel.RootCategoryInfo info)
    {
        VRLogger.LogDebug("[EPGCacheManager:] RecordCategInfo");
        VRLogger.LogDebug(info.ToString());
        // The indexer overwrites an existing entry for the same id instead of throwing as Add
        // would.
        categoryInfoDic[categoryId] = info;
    }

    public static bool HasCache(string categoryId)
    {
        return categoryInfoDic.ContainsKey(categoryId);
    }
}
