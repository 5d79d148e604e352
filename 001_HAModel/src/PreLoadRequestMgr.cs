/*
 * A lazily created singleton that keeps one PreRequestTask per key and starts each task when it is
 * registered. Registering an existing key first marks every step of the old task dirty, so late
 * replies are dropped, and then stores and starts the new task. Unregistering does the same
 * cleanup and removes the key.
 */
using LanroVel;
using System.Collections.Generic;

/// <summary>
///该类来管理所有的预加载任务(后面有用的话可以加上Start,End等管理接口)，他们可能是同一功能模块的并行任务,按顺序执行的任务较为市面.
/// </summary>
public class PreLoadRequestMgr
{
    private static PreLoadRequestMgr ins;
    private const string TAG = "[PreLoadRequestMgr]:";

    /// <summary>
    /// 用字典好一点，除了Register外，其他接口用了task的名字
    /// 如果Register了，待删除
    /// </summary>
    private Dictionary<string, PreRequestTask> preLoadDic = new Dictionary<string, PreRequestTask>();
    public static PreLoadRequestMgr GetInstance()
    {
        if (ins == null)
        {
            ins = new PreLoadRequestMgr();
        }
        return ins;
    }

    /// <summary>
    /// 注册预请求任务,如果任务存在，清除数据后重启请求
    /// 理论上后注册的旧任务先执行的情况不存在.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="task"></param>
    public void RegisterReqTask(string key, PreRequestTask task)
    {
        // A first registration starts at once. For a duplicate key, the old task's steps are
        // invalidated before the new task replaces it.
        if (!preLoadDic.ContainsKey(key))
        {
            preLoadDic.Add(key, task);
            preLoadDic[key].StartPreReqTask();
        }
        else
        {
            preLoadDic[key].ClearPreLoadData();
            preLoadDic[key] = task;
            preLoadDic[key].StartPreReqTask();
        }
    }

    /// <summary>
    /// 注销预请求任务
    /// 清除任务使用的所有数据，将数据置为过期数据
    /// </summary>
    /// <param name="key"></param>
    public void UnResisterReqTask(string key)
    {
        // Null, empty or unknown keys are only logged.
        if (!string.IsNullOrEmpty(key) && preLoadDic.ContainsKey(key))
        {
            preLoadDic[key].ClearPreLoadData();
            preLoadDic.Remove(key);
            VRLogger.Log("[PreLoadRequestMgr]:UnResisterReqTask " + key);
        }
        else
        {
            VRLogger.Log("[PreLoadRequestMgr]:UnResisterReqTask not found key.");
        }
    }

    /// <summary>
    /// 获取预请求任务
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public PreRequestTask GetPreReqTask(string key)
    {
        // Returns null for an unknown key, whereas PreRequestTask.GetPreLoadData returns a
        // NullAble object.
        if (preLoadDic.ContainsKey(key))
        {
            return preLoadDic[key];
        }

        return null;
    }
}
