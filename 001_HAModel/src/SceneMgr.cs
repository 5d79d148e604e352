/*
 * Loads a scene asynchronously while holding back its activation, so the caller can show it after
 * a fixed wait. LoadScene checks the name and starts a coroutine. The coroutine waits until
 * loading reaches 0.9 progress, fires loadEndAction, waits waitTime seconds, then allows
 * activation and fires the second callback. The static instance is set in Awake and returned as
 * is, so GetInstance returns null until a SceneMgr has woken.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr : MonoBehaviour
{

    public static readonly string MAIN_SCENE = "scene";

    private const float DEFAULT_PROCESS = 0.9f;

    private static SceneMgr instance;

    public SceneMgr() { }

    private static string TAG = "[SceneMgr]:";

    public static SceneMgr GetInstance() {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName">场景名</param>
    /// <param name="waitTime">假进度条时间</param>
    /// <param name="loadEndAction">加载场景完成的回调，如果为空则不进行回调</param>
    /// <param name="ActivationAction">场景显示的回调，如果为空则不进行回调</param>
    public void LoadScene(string sceneName, float waitTime, System.Action loadEndAction = null, System.Action ActivationAction = null) {
        if (string.IsNullOrEmpty(sceneName))
        {
            VRLogger.LogWarning(TAG + "LoadSceneAsync sceneName is null or empty");
            return;
        }
        StartCoroutine(LoadSceneAsync(sceneName, waitTime, loadEndAction, ActivationAction));
    }

    private IEnumerator LoadSceneAsync(string sceneName, float waitTime, System.Action loadEndAction, System.Action sceneActivationEndAction)
    {
        VRLogger.LogDebug(TAG + "Start Load " + sceneName);
        AsyncOperation loadOperate = SceneManager.LoadSceneAsync(sceneName);
        // With activation held, Unity's reported progress stops at 0.9, which is why the loop
        // below compares against DEFAULT_PROCESS.
        loadOperate.allowSceneActivation = false;
        float startTime = Time.realtimeSinceStartup;

        while (!loadOperate.isDone && loadOperate.progress < DEFAULT_PROCESS)
        {
            yield return null;
            VRLogger.LogDebug(TAG + "process:" + loadOperate.progress);
        }
        VRLogger.LogDebug(TAG + "load scene " + sceneName + " end, cost " + (Time.realtimeSinceStartup - startTime) + "s");
        if (loadEndAction != null)
        {
            loadEndAction();
        }
        VRLogger.LogDebug(TAG + "wait " + waitTime + "s");
        yield return new WaitForSeconds(waitTime);

        // The activation callback runs right after activation is allowed, before the scene has
        // actually switched in a later frame.
        loadOperate.allowSceneActivation = true;
        if (sceneActivationEndAction != null)
        {
            sceneActivationEndAction();
        }
        VRLogger.LogDebug(TAG + "start show " + sceneName);
    }
}
