/*
 * A MonoBehaviour whose Update advances every tween held in one static list shared by all
 * instances. Extension methods add tweens to the list, and Stop or completion removes them. Each
 * frame, each tween gets OnStart on its first frame, then OnUpdate, then its time step, then Play.
 * A finished tween is optionally recovered, gets OnEnd, and is dropped. Each enabled engine
 * component runs this loop over the same list.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class HWTweenEngine : MonoBehaviour
{
    static List<HWTween> hwTweenList = new List<HWTween>();

    public static void AddTween(HWTween hwTween)
    {
        // The newest tween goes to index 0, and Update walks from the last index, so older tweens
        // are advanced first each frame.
        hwTweenList.Insert(0, hwTween);
    }

    public static bool ContainsTween(HWTween hwTween)
    { 
        return hwTweenList.Contains(hwTween);
    }

    public static void StopTween(HWTween hwTween)
    {
        if(hwTweenList.Contains(hwTween))
        {
            hwTweenList.Remove(hwTween);
        }
    }

    public static void StopAllTween()
    {
        lock (hwTweenList)
        {
            // The loop walks backwards because each Stop removes an entry from the list it is
            // iterating.
            for (int i = hwTweenList.Count - 1; i >= 0; i--)
            {
                hwTweenList[i].Stop();
            }
            VRLogger.Log("<HWTween>; clear all tween ");
        }      
    }

    public static bool HasFrontGroundTweenRunning()
    {
        for (int i = 0; i < hwTweenList.Count; i++)
        {
            if(!hwTweenList[i].IsBackGroundRunning())
            {
                return true;
            }
        }
        return false;
    }

    public static int GetTweenCount()
    {
        return hwTweenList.Count;
    }

    public static string GetAllTweenInfo(TweenType tweenType = TweenType.None)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < hwTweenList.Count; i++)
        {
            if( tweenType == TweenType.None ||
                tweenType == hwTweenList[i].GetTweenType())
            { 
                sb.Append("{"+i+"}" + hwTweenList[i]);
            }
        }
        return sb.ToString();
    }

    public void PrintAllTweenInfo()
    {
        VRLogger.Log("HWTweenEngine AllTweenInfo:" + GetAllTweenInfo());
    }

    HWTween tween;
    void Update()
    {
        for (int i = hwTweenList.Count - 1; i >= 0; i--)
        {
            tween = hwTweenList[i];

            // A playedTime of exactly 0 marks a tween that has not yet been stepped, so OnStart
            // fires once, on its first frame.
            if (tween.GetPlayedTime() == 0)
            {
                tween.OnStart();
            }

            tween.OnUpdate();
            // Time is added before Play, so the first Play already shows one frame of progress.
            // With a duration of 0, the tween writes its end value and is removed in the same
            // frame.
            tween.AddPlayedTime(Time.deltaTime);
            tween.Play();

            if (tween.IsFinished())
            {
                if (tween.NeedRecoverAtSelfEnd())
                {
                    // This runs after the final Play, so a tween set to recover ends at its
                    // captured origin rather than its end value.
                    tween.Recover();
                }
                tween.OnEnd();
                hwTweenList.Remove(tween);
            }
        }
    }
}
