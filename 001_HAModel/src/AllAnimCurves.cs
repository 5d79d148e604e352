/*
 * Holds six inspector-assigned animation curves, maps each AnimCurvesType to one of them and
 * evaluates them on request. Awake subscribes GetCurveValueAtTime to the getCurveValue member of
 * the AnimCurve component on the same GameObject, so that component must be present. The map is
 * built in Start, but it is also rebuilt on first access if it is still empty, so evaluation
 * before Start still works.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 所有动画曲线数据
/// </summary>
[ExecuteInEditMode]
public class AllAnimCurves : MonoBehaviour
{
    private static AllAnimCurves instance;

    [Header("A曲线(标准曲线)")]
    public AnimationCurve animCurveA;

    [Header("B曲线(锐利曲线)")]
    public AnimationCurve animCurveB;

    [Header("C曲线(减速曲线)")]
    public AnimationCurve animCurveC;

    [Header("D曲线(加速曲线)")]
    public AnimationCurve animCurveD;

    [Header("E曲线(匀速曲线)")]
    public AnimationCurve animCurveE;

    [Header("F曲线(点击曲线)")]
    public AnimationCurve animCurveF;

    private readonly Dictionary<AnimCurvesType, AnimationCurve> animCurveDic = new Dictionary<AnimCurvesType, AnimationCurve>();

    public static AllAnimCurves Instance
    {
        get
        {
            // Cached after the first lookup, which reads the component from ProjectMgr.Instance's
            // GameObject rather than from this object.
            if (instance == null)
            {
                instance = ProjectMgr.Instance.GetComponent<AllAnimCurves>();
            }
            return instance;
        }
    }

    public Dictionary<AnimCurvesType, AnimationCurve> AnimCurveDic
    {
        get
        {
            if (animCurveDic.Count == 0)
            {
                Init();
            }
            return animCurveDic;
        }
    }

    private void Awake()
    {
        GetComponent<AnimCurve>().getCurveValue += GetCurveValueAtTime;
    }

    // Use this for initialization
    private void Start()
    {
        Init();
    }

    private void Init()
    {
        // Clearing first lets Init run more than once without Add throwing on a duplicate key.
        animCurveDic.Clear();
        animCurveDic.Add(AnimCurvesType.A, animCurveA);
        animCurveDic.Add(AnimCurvesType.B, animCurveB);
        animCurveDic.Add(AnimCurvesType.C, animCurveC);
        animCurveDic.Add(AnimCurvesType.D, animCurveD);
        animCurveDic.Add(AnimCurvesType.E, animCurveE);
        animCurveDic.Add(AnimCurvesType.F, animCurveF);
    }

    public float GetCurveValueAtTime(AnimCurvesType curveType, float time)
    {
        // A type with no entry makes the dictionary indexer throw KeyNotFoundException.
        return AnimCurveDic[curveType].Evaluate(time);
    }
}
