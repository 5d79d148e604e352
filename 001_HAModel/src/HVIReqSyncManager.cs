/*
 * Tracks a batch of named pending requests until each has reported a zero return code, then fires
 * one completion callback. Callers Enqueue each request with an optional call index, assign
 * AllSuccessAction, and report replies through AfterCallBackUpdate. Once every entry reads Success
 * and a callback is set, the callback runs and the list and callback are cleared, so the next
 * batch starts empty. A lazily created shared Instance holds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HVIReqSyncManager
{
    private static HVIReqSyncManager ins;
    public static HVIReqSyncManager Instance
    {
        get
        {
            if (ins == null)
            {
                ins = new HVIReqSyncManager();
            }
            return ins;
        }
    }

    private readonly List<PostRequest> postRequests;
    private readonly string TAG = "[HVIReqSyncManager]:";

    public HVIReqSyncManager()
    {
        postRequests = new List<PostRequest>();
    }

    public int Count
    {
        get { return postRequests.Count; }
    }
    public Action AllSuccessAction { get; set; }

    //将某个request入队
    public void Enqueue(string postName, long callIndex = 0)
    {
        postRequests.Add(new PostRequest(postName, callIndex));
    }

    //将某个request出队
    public void Dequeue(string postName)
    {
        // Removes only the first entry with this name, so a name enqueued twice keeps its later
        // copy.
        for (int i = 0; i < Count; i++)
        {
            if (postName.Equals(postRequests[i].PostName))
            {
                postRequests.RemoveAt(i);
                break;
            }
        }
    }

    //更新request的状态
    public void AfterCallBackUpdate(string postName, int retCode, long callIndex = 0)
    {
        lock (postRequests)
        {
            VRLogger.Log(TAG + "AllRequestCount = " + postRequests.Count + ", " + postName + " come, retCode = " + retCode);
            // Only the first entry with a matching name is examined. Its code is stored only when
            // the call index matches; otherwise the stale reply is logged and dropped. For
            // example, an entry enqueued with index 3 ignores a reply that carries index 2.
            for (int i = 0; i < Count; i++)
            {
                if (postName.Equals(postRequests[i].PostName))
                {
                    if (postRequests[i].CallIndex == callIndex)
                    {
                        postRequests[i].RetCode = retCode;
                    }
                    else
                    {
                        VRLogger.Log(TAG + postName + " is outdate!");
                    }
                    break;
                }
            }

            // The completion check runs after every reply, even an outdated one. Data is cleared
            // only when a callback was set, so without one the finished entries stay in the list.
            if (CheckAllPostStatus() == true)
            {
                VRLogger.Log(TAG + "all post already is ready.");
                if (AllSuccessAction != null)
                {
                    AllSuccessAction();
                    ClearAllData();
                }
            }
        }
    }

    //得到某个request对象
    public PostRequest GetOneReqData(string key)
    {
        PostRequest ret = null;
        // The loop has no break, so with duplicate names the last match is returned, and null is
        // returned when there is no match.
        for (int i = 0; i < postRequests.Count; i++)
        {
            if (postRequests[i].PostName == key)
            {
                VRLogger.Log(TAG + "GetOneReqData, find request " + key);
                ret = postRequests[i];
            }
        }
        return ret;
    }



    //检查全部request请求是否完成
    private bool CheckAllPostStatus()
    {
        // Starts false so an empty list reports not complete; any None or Fail entry returns false
        // at once.
        bool hasAllSuccess = false;
        for (int i = 0; i < Count; i++)
        {
            if (postRequests[i].CurrentStaus != PostRequest.PostStaus.Success)
            {
                return false;
            }
            hasAllSuccess = true;
        }
        return hasAllSuccess;
    }

    //重置某个request的状态
    public void ResetPostStatus(string postName)
    {
        for (int i = 0; i < Count; i++)
        {
            if (postRequests[i].PostName.Equals(postName))
            {
                postRequests[i].CurrentStaus = PostRequest.PostStaus.None;
                break;
            }
        }
    }

    //重置全部request的状态
    private void ResetAllPostStatus()
    {
        for (int i = 0; i < Count; i++)
        {
            postRequests[i].CurrentStaus = PostRequest.PostStaus.None;
        }
    }

    public void ClearAllData()
    {
        postRequests.Clear();
        AllSuccessAction = null;
    }
}
