using UnityEngine;
using System;

/// <summary>
/// Serializable with public fields so JsonUtility.FromJson can fill it; field names must match the
/// JSON keys.
/// </summary>
[Serializable]
/// <summary>
/// 终端上报的升级检查信息
/// </summary>
public class UpdateCheckBack
{
    /// <summary>
    /// 状态码
    /// </summary>
    public int status;
    /// <summary>
    /// 返回码
    /// </summary>
    public int rtnCode;
    /// <summary>
    /// true 强制升级 false 可选升级
    /// </summary>
    public bool isExit;

    public override string ToString()
    {
        string res = string.Format("status={0}, rtnCode={1}, isExit={2}", status, rtnCode, isExit);
        return res;
    }
}
