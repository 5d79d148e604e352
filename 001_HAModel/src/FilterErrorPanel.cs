/*
 * Error panel that shows a message, a button label and an optional net or film picture. When the
 * retry button is clicked, it runs the action passed to Show at most once.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterErrorPanel : MonoBehaviour
{
    public enum ImageType
    {
        None = 0,
        Net = 1,
        Film = 2
    }

    public GameObject NetGO;
    public GameObject FilmGO;
    public Text ContentText;
    public Text BtnText;
    public FilterBtn RetryBtn;

    System.Action OnClickBtn;

    void Awake()
    {
        // Assigned with =, which replaces any other click subscribers on the retry button.
        this.RetryBtn.ActionOnClick = OnClick;
    }

    public void Show(string tips, string btntext, System.Action action, ImageType imagetype = ImageType.None, bool showBtn = true)
    {
        OnClickBtn = action;
        this.ContentText.text = tips;
        this.BtnText.text = btntext;
        this.RetryBtn.gameObject.SetActive(showBtn);
        // Each case sets both pictures, so a later Show never leaves an earlier picture visible;
        // unknown values hide both.
        switch (imagetype)
        {
            case ImageType.None:
                FilmGO.SetActive(false);
                NetGO.SetActive(false);
                break;
            case ImageType.Net:
                FilmGO.SetActive(false);
                NetGO.SetActive(true);
                break;
            case ImageType.Film:
                FilmGO.SetActive(true);
                NetGO.SetActive(false);
                break;
            default:
                FilmGO.SetActive(false);
                NetGO.SetActive(false);
                break;
        }
    }

    void OnClick()
    {
        if (OnClickBtn != null)
        {
            OnClickBtn();
            // Cleared after firing, so further clicks do nothing until Show supplies a new action.
            OnClickBtn = null;
        }
    }
}
