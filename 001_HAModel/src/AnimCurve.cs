/*
 * Lazy singleton that hands curve lookups to whatever handler is subscribed to getCurveValue.
 */
using UnityEngine;

public class AnimCurve : MonoBehaviour {
    private static AnimCurve instance;
    public static AnimCurve Instance
    {
        get
        {
            if(instance == null)
            {
                // The component is fetched from the ProjectMgr object and cached; Unity's null
                // check makes a destroyed one get fetched again.
                instance = ProjectMgr.Instance.GetComponent<AnimCurve>();
            }
            return instance;
        }
    }

    public event System.Func<AnimCurvesType, float, float> getCurveValue;


    /// <summary>
    /// 查找相应动画数值
    /// </summary>
    /// <param name="curveType">查找的曲线类型</param>
    /// <param name="time">查找的曲线时间值 小于1</param>
    /// <returns></returns>
    public float GetCurveValueAtTime(AnimCurvesType curveType, float time)
    {
        // With no subscriber this throws NullReferenceException; with several subscribers, only
        // the last one's result is returned.
        return getCurveValue(curveType,time);
    }
}
