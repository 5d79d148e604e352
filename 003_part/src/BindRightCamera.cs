/*
 * Sets the global tnum to the right eye's shader type before this camera renders.
 */
using UnityEngine;

public class BindRightCamera : MonoBehaviour {

public static PluginInterface.ShaderType mRightShaderType = PluginInterface.ShaderType.Type_Common;

void Start () {
		
	}

	void OnPreRender () {
		Shader.SetGlobalInt("tnum",(int)mRightShaderType );
	}
}
