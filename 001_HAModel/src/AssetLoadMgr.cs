using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads view and item prefabs from Resources and puts a copy under a parent. LoadSynAsset hands
/// the copy to the callback before it returns; LoadAsset hands it over on a later frame. The copy
/// keeps the prefab's own local position, rotation and scale under the parent.
/// </summary>
public class AssetLoadMgr : MonoBehaviour
{
    private const string TAG = "[AssetLoadMgr]:";

    private static AssetLoadMgr instance;

    /// <summary>
    /// The manager lives on its own object, made on first use and kept across scene loads, which
    /// runs the coroutines of LoadAsset.
    /// </summary>
    public static AssetLoadMgr GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("AssetLoadMgr");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AssetLoadMgr>();
        }

        return instance;
    }

    public void LoadAsset(string path, Transform parent, Action<GameObject> callback)
    {
        StartCoroutine(LoadAssetNextFrame(path, parent, callback));
    }

    private IEnumerator LoadAssetNextFrame(string path, Transform parent, Action<GameObject> callback)
    {
        yield return null;
        LoadSynAsset(path, parent, callback);
    }

    /// <summary>
    /// A missing prefab is logged and the callback is not called.
    /// </summary>
    public void LoadSynAsset(string path, Transform parent, Action<GameObject> callback)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            VRLogger.LogError(TAG + "no prefab at " + path);
            return;
        }

        GameObject go = Instantiate(prefab, parent);
        if (callback != null)
        {
            callback(go);
        }
    }

    /// <summary>
    /// Puts a copy made without a parent under parent, at its origin with no rotation and unit
    /// scale.
    /// </summary>
    public void ResetViewPos(GameObject go, Transform parent)
    {
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }
}
