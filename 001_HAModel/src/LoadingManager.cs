/*
 * A lazily resolved singleton on PlayView that shows or hides the cinema and 360 loading
 * indicators together. It also sets a float on the cinema indicator's material. The first Instance
 * access finds PlayView under MyProject and runs Init to cache both objects and the material.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    private static LoadingManager instance = null;
    private Material loadingMaterial;
    private GameObject cinemaLoadingGameObject;
    private GameObject panoLoadingGameObject;

    public static LoadingManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Tools.FindNotNull(Tools.Find("MyProject").transform, "PlayView").GetComponent<LoadingManager>();
                instance.Init();
            }
            return instance;
        }
    }

    public void Init()
    {
        cinemaLoadingGameObject = transform.FindNotNull("2D/Screen/2DMoviePlay/Loading").gameObject;
        panoLoadingGameObject = transform.FindNotNull("360_HW_Video/Loading").gameObject;

        // This is the shared material, so SetLoadingMaterial changes every renderer that uses it.
        loadingMaterial = transform.FindNotNull("2D/Screen/2DMoviePlay/Loading/Loading_1/Loading").GetComponent<Renderer>().sharedMaterial;
    }

    public void SetLoadingMaterial(float alpha)
    {
        loadingMaterial.SetFloat("_trans", alpha);
    }

    public void ShowLoading()
    {
        // Both indicators are toggled whichever playback mode is active.
        cinemaLoadingGameObject.SetActive(true);
        panoLoadingGameObject.SetActive(true);
    }

    public void HideLoading()
    {
        cinemaLoadingGameObject.SetActive(false);
        panoLoadingGameObject.SetActive(false);
    }
}
