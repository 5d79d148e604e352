/*
 * In Awake, writes 4096 into the private static textureWidth and textureHeight fields of
 * PluginInterface through reflection, then logs the values.
 */
using System.Reflection;
using UnityEngine;

public class SetSurfaceSize : MonoBehaviour
{
    int width = 4096;
    int height = 4096;
    void Awake()
    {
        BindingFlags b = BindingFlags.NonPublic | BindingFlags.Static;
        FieldInfo fi = typeof(PluginInterface).GetField("textureWidth", b);
        // The fields are static, so the new instance given to SetValue is ignored.
        fi.SetValue(new PluginInterface(), width);
        FieldInfo textureHeight = typeof(PluginInterface).GetField("textureHeight", b);
        textureHeight.SetValue(new PluginInterface(), height);
        Debug.Log("pluginInterface set textureWidth:" + width + ",textureHeight:" + height);
    }
}
