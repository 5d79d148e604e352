/*
 * Base for a named preload task that owns its list of PreLoadReqData steps. Subclasses add steps
 * to PreLoadReqs and start them from StartPreReqTask. Steps find each other by name through
 * GetPreLoadData, and ClearPreLoadData invalidates them all.
 */
using System.Collections.Generic;

/// <summary>
/// 预加载任务的父类.
/// 任务1：预加载播放数据
/// </summary>
public abstract class PreRequestTask
{
    /// <summary>
    /// 任务名称
    /// </summary>
    private string taskName;

    /// <summary>
    /// 关联的预请求数据
    /// </summary>
    private List<PreLoadReqData> preLoadReqs;

    public PreRequestTask(string taskName)
    {
        this.taskName = taskName;
        preLoadReqs = new List<PreLoadReqData>();
    }

    public List<PreLoadReqData> PreLoadReqs
    {
        get { return preLoadReqs; }
    }

    public string TaskName
    {
        get { return taskName; }
    }

    //开始预请求任务
    public virtual void StartPreReqTask()
    {

    }

    /// <summary>
    /// 清理预加载数据
    /// </summary>
    public virtual void ClearPreLoadData()
    {
        if (preLoadReqs != null)
        {
            // Each step is marked dirty before the list is emptied, so replies still in flight are
            // ignored by steps that can no longer be reached.
            preLoadReqs.ForEach((d) => d.SetDirty());
            preLoadReqs.Clear();
        }
    }

    public PreLoadReqData GetPreLoadData(string key)
    {
        PreLoadReqData preLoadReqData = null;

        // Only the first step with a matching name counts. If that step is dirty, the search stops
        // without checking later duplicates and a NullPreLoadReqData is returned.
        for (int i = 0; i < preLoadReqs.Count; i++)
        {
            if (preLoadReqs[i].ReqName == key)
            {
                if (preLoadReqs[i].State != PreLoadReqState.IsDirty)
                {
                    preLoadReqData = preLoadReqs[i];
                }
                break;
            }
        }

        //找不到预加载数据的情况
        if (preLoadReqData == null)
        {
            preLoadReqData = new NullPreLoadReqData(key);
        }
        return preLoadReqData;
    }

}
