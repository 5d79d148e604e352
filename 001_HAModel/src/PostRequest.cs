/*
 * Holds one tracked request: its name, the call index it was issued with, and a status where a
 * zero return code means Success and any other code means Fail.
 */
using System;
using UnityEngine;

[Serializable]
public class PostRequest
{
    private long callIndex;
    private int retCode;

    public string PostName;
    public PostStaus CurrentStaus;

    public PostRequest(string postName, long callIndex)
    {
        PostName = postName;
        this.callIndex = callIndex;
        CurrentStaus = PostStaus.None;
    }

    public PostRequest(string postName, int retCode)
    {
        PostName = postName;
        CurrentStaus = retCode == 0 ? PostStaus.Success : PostStaus.Fail;
    }

    public enum PostStaus
    {
        None,
        Success,
        Fail
    }
    public int RetCode
    {
        get { return retCode; }
        set
        {
            retCode = value;
            // Every write recomputes the status, which is how a reply moves an entry out of None.
            CurrentStaus = retCode == 0 ? PostStaus.Success : PostStaus.Fail;
        }
    }

    public long CallIndex
    {
        get { return callIndex; }
    }

    public void ResetStatus()
    {
        CurrentStaus = PostStaus.None;
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
