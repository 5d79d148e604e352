/*
 * Reads or replaces the main texture of this object. It uses the Renderer's material when a
 * Renderer exists, and otherwise a RawImage on the same object. Both components are looked up in
 * Awake, and again on demand by the properties if a lookup came back empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITexture : MonoBehaviour
{
    private Renderer rend;

    private RawImage uiRawImage;

    /// <summary>
    /// Calls Init again whenever no Renderer was found, so it can pick up a Renderer added later.
    /// It returns the Renderer's material, or null when there is none.
    /// </summary>
    public Material UIMaterial
    {
        get
        {
            if (rend == null)
            {
                Init();
            }

            if (rend != null)
            {
                return rend.material;
            }

            return null;
        }
    }

    public RawImage UIRawImage
    {
        get
        {
            if (uiRawImage == null)
            {
                Init();
            }

            return uiRawImage;
        }
    }

    private void Awake()
    {
        Init();
    }

    void Init()
    {
        rend = GetComponent<Renderer>();
        uiRawImage = GetComponent<RawImage>();
    }

    public Texture mainTexture
    {
        get
        {
            // A Renderer takes priority over a RawImage. If the material has neither "_main_tex"
            // nor "_MainTex", the getter returns null and does not fall back to the RawImage.
            if (UIMaterial != null)
            {
                if (UIMaterial.HasProperty("_main_tex"))
                {
                    return UIMaterial.GetTexture("_main_tex");
                }
                else if (UIMaterial.HasProperty("_MainTex"))
                {
                    return UIMaterial.GetTexture("_MainTex");
                }

                return null;
            }
            else if (UIRawImage != null)
            {
                return UIRawImage.texture;
            }

            return null;
        }
        set
        {
            // The same priority applies here. A material with neither property makes the setter do
            // nothing.
            if (UIMaterial != null)
            {
                if (UIMaterial.HasProperty("_main_tex"))
                {
                    UIMaterial.SetTexture("_main_tex", value);
                }
                else if (UIMaterial.HasProperty("_MainTex"))
                {
                    UIMaterial.SetTexture("_MainTex", value);
                }
            }
            else if (UIRawImage != null)
            {
                UIRawImage.texture = value;
            }
        }
    }
}
