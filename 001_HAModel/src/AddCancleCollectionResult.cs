/*
 * Holds one parsed add or cancel collection reply, filled by JsonUtility field by field.
 */
using System;
/// <summary>
///添加收藏结果
/// </summary>
[Serializable]
public class AddCancleCollectionResult {
    public int errorCode;

    public int retCode;

    public string result;

    public string type;

    public AddCancleCollectionResult() {
    }
}
