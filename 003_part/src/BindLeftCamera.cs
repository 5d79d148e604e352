/*
 * Publishes the left eye's shader type as the global tnum right before its camera renders.
 */
using UnityEngine;

public class BindLeftCamera : MonoBehaviour {

    public static PluginInterface.ShaderType mLeftShaderType = PluginInterface.ShaderType.Type_Common;

void Start () {
		
	}

	void OnPreRender () {
		Shader.SetGlobalInt("tnum",(int)mLeftShaderType );
	}
}
