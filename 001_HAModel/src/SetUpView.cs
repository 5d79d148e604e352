/*
 * Wraps a settings panel child named Panel: Awake sets up the optional rate and distance button
 * groups on the same object, and Start hides the panel until OpenView shows it.
 */
using UnityEngine;

public class SetUpView : MonoBehaviour
{
    RateButtonGroup rateButtonGroup;
    [HideInInspector]
    public DistancButtonGroup distancButtonGroup;
    GameObject setUpPanel;
    public bool hasRateButton = true;
    public bool hasDistanceButton = true;
    void Awake()
    {
        // The flags decide which sibling groups are used; a false flag leaves its field null,
        // which InitButtons and CloseView check.
        if (hasDistanceButton)
        {
            distancButtonGroup = GetComponent<DistancButtonGroup>();
            distancButtonGroup.InitGroup();
        }
            
        if (hasRateButton)
        {
            rateButtonGroup = GetComponent<RateButtonGroup>();
            rateButtonGroup.InitGroup();
        }
    }

    void Start()
    {

        setUpPanel = transform.Find("Panel").gameObject;
        setUpPanel.SetActive(false);

    }

    /// <summary>
    /// islocal is not used; opening only shows the panel.
    /// </summary>
    public void OpenView(bool islocal)
    {
        setUpPanel.SetActive(true);
    }

    public void Close()
    {
        setUpPanel.SetActive(false);
    }

    public void CloseView()
    {
        setUpPanel.SetActive(false);
        // Unlike Close, this also drops the distance group's swipe subscription.
        if(distancButtonGroup!=null)
        {
            distancButtonGroup.UnRegistSwipeDistanceAction();
        }
    }

    public void UpdateRateButtons()
    {
        // There is no null check here, so this needs hasRateButton to have been true in Awake.
        rateButtonGroup.UpdateRateButtons();
    }
    public void InitButtons()
    {
        if(rateButtonGroup!=null)
        {
            rateButtonGroup.InitRateButtons();
        }
        if(distancButtonGroup!=null)
        {
            distancButtonGroup.InitDistanceButtons();
        }

    }
}
