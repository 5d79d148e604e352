/*
 * Fills a video details panel from plain strings and counts, and scrolls the description by touch
 * swipe while the pointer hovers it. Init sets the title, a rounded score with an optional badge,
 * a play count in ten-thousand or hundred-million units, a year·theme·country line, the director
 * and actor rows and the description, hiding rows whose data is empty. Scrolling keeps a target,
 * aimValue, set by swipes and manual scrollbar drags. Update eases the scrollbar toward it only
 * while hovered, and isEasing stops its own moves from being read back as drags.
 */
using PluginsTools;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// electron playlist details page
/// </summary>
public class TVDetailsPage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image playLogo;

    public Image[] scoreLogos;
    public Text secondLineText;
    public Text grade;
    public Text gradeText;
    public Text movieNameText;
    public Text playTimesText;
    public Text actor;

    public Text actorNameText;

    public ScrollRect contentRect;
    public Text describeText;
    
    public Text director;

    public Text directorNameText;
    public Text describe;


    /// <summary>
    /// The scrollbar value Update eases toward; swipes shift it and manual drags replace it.
    /// </summary>
    private float aimValue;

    /// <summary>
    /// True while Update itself moves the scrollbar.
    /// </summary>
    private bool isEasing;

    /// <summary>
    /// 是否被悬停
    /// </summary>
    private bool isHovered;

    private void Awake()
    {
        // The listener is added before ClearPanel, so every later scrollbar change, including user
        // drags, can update aimValue.
        contentRect.verticalScrollbar.onValueChanged.AddListener(OnDragScrollbar);
        ClearPanel();
    }

    /// <summary>
    /// Clears the panel.
    /// </summary>
    public void ClearPanel()
    {
        director.text = string.Empty;
        actor.text = string.Empty;
        movieNameText.text = string.Empty;
        gradeText.text = string.Empty;
        grade.text = string.Empty;
        secondLineText.text = string.Empty;
        playTimesText.text = string.Empty;
        directorNameText.text = string.Empty;
        actorNameText.text = string.Empty;
        describeText.text = string.Empty;
        describe.text = string.Empty;

        // Rows are hidden through their parent objects, so each label and its value hide together.
        director.transform.parent.gameObject.SetActive(false);
        actor.transform.parent.gameObject.SetActive(false);
        gradeText.gameObject.SetActive(false);
        grade.gameObject.SetActive(false);

        describe.transform.parent.gameObject.SetActive(false);

        playLogo.gameObject.SetActive(false);

        for (int i = 0; i < scoreLogos.Length; i++)
        {
            scoreLogos[i].gameObject.SetActive(false);
        }
    }

    public void Init(string moviename, string gradeText, string gradeType, long playTimes, string yearText, string themeText, string countryText, string directorNameText,
                     string actorNameText, string describeText)
    {
        StringTools.SetText(movieNameText, moviename.TrimStart());
        SetGrade(gradeText, gradeType);
        SetPlayTimes(playTimes);
        var sb = new StringBuilder();
        if (yearText != null)
        {
            // Keeps only the first four characters, e.g. "2019-05-01" becomes "2019"; shorter
            // strings pass unchanged.
            if (yearText.Length >= 4)
            {
                yearText = yearText.Substring(0, 4);
            }

            EditSecondLine(yearText, ref sb);
        }
        // themeText and countryText must not be null once the builder already holds text, since
        // EditSecondLine reads their Length.
        EditSecondLine(themeText, ref sb);
        EditSecondLine(countryText, ref sb);
        secondLineText.text = sb.ToString();
        SetDirAndAct(directorNameText, actorNameText);
        this.describeText.text = describeText;
        describe.text = StringResource.Get("VideoDetail");
        // A value of 1 puts the description back at its top for each new video.
        contentRect.verticalScrollbar.value = 1;
        if (string.IsNullOrEmpty(describeText))
        {
            describe.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            describe.transform.parent.gameObject.SetActive(true);
            //auto size
            StartCoroutine(UIFit());
        }
    }
    /// <summary>
    /// Uis the fit.
    /// </summary>
    /// <returns>The fit.</returns>
    IEnumerator UIFit()
    {
        // Waiting for the end of the frame lets this frame's text changes be laid out before the
        // fit event is sent.
        yield return new WaitForEndOfFrame();

        EventDispatcher.Instance.DispatchEvent(MyEventType.DetailPageAutoFit);
        // Turning the content off and on reruns its components' OnDisable and OnEnable, which
        // marks its layout for rebuilding.
        contentRect.gameObject.SetActive(false);
        contentRect.gameObject.SetActive(true);
    }
    private void SetGrade(string gradeText, string gradeType)
    {
        for (int i = 0; i < scoreLogos.Length; i++)
        {
            scoreLogos[i].gameObject.SetActive(false);
        }

        float f;
        // The score shows only if it rounds to above 0 at one decimal: "0.04" rounds to 0.0 and is
        // hidden, while "7.86" shows as "7.9"; unparsable or negative text is hidden too.
        if (float.TryParse(gradeText, out f) && Math.Round(f, 1, MidpointRounding.AwayFromZero) > 0)//检测小数点后一位
        {
            this.gradeText.text = f.ToString("f1");
            grade.text = StringResource.Get("Score");
            this.gradeText.gameObject.SetActive(true);
            grade.gameObject.SetActive(true);
            JudgeGradeType(gradeType);
        }
        else
        {
            this.gradeText.text = string.Empty;
            this.gradeText.gameObject.SetActive(false);
            grade.text = string.Empty;
            grade.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the play times.
    /// </summary>
    /// <param name="playTimes">Play times.</param>
    private void SetPlayTimes(long playTimes)
    {
        string playTimesStr = string.Empty;
        //大于等于一亿
        if (playTimes >= 99999500)
        {
            string play = (playTimes / 100000000f).ToString("f1");
            playTimesStr = string.Empty + play + StringResource.Get("Billion");
        }
        //在一万与一亿之间
        else if (playTimes >= 10000)
        {
            // Example: 12345 / 10000 = 1.2345, shown as "1.2" followed by the TenThousand text.
            string play = (playTimes / 10000f).ToString("f1");
            playTimesStr = string.Empty + play + StringResource.Get("TenThousand");
        }
        //一万以下
        else
        {
            // Below ten thousand no number is shown, only the LTTenThousand text.
            playTimesStr = string.Empty + StringResource.Get("LTTenThousand");
        }
        playLogo.gameObject.SetActive(true);
        playTimesText.text = playTimesStr;
    }

    private void SetDirAndAct(string directorNameText, string actorNameText)
    {
        director.transform.parent.gameObject.SetActive(true);
        actor.transform.parent.gameObject.SetActive(true);

        director.text = StringResource.Get("Director");
        actor.text = StringResource.Get("Starring");

        StringTools.SetText(this.directorNameText, directorNameText);
        StringTools.SetText(this.actorNameText, actorNameText);

        // Both names must be non-null; an empty name hides its row after the labels and values are
        // set.
        if (directorNameText.Length <= 0)
        {
            director.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            director.transform.parent.gameObject.SetActive(true);
        }

        if (actorNameText.Length <= 0)
        {
            actor.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            actor.transform.parent.gameObject.SetActive(true);
        }
    }

    private void JudgeGradeType(string gradeType)
    {
        int res;
        if (int.TryParse(gradeType, out res))
        {
            // Type 3 shows the first badge and type 2 the second; other or unparsable values show
            // none, so scoreLogos needs at least two entries.
            if (res == 3)
            {
                //show video hot
                scoreLogos[0].gameObject.SetActive(true);
            }
            else if (res == 2)
            {
                scoreLogos[1].gameObject.SetActive(true);
            }
        }
    }

    private void EditSecondLine(string str, ref StringBuilder sb)
    {
        // The separator goes only between non-empty parts: "2019", "", "Drama" gives "2019·Drama".
        if (sb.Length > 0 && str.Length > 0)
        {
            sb.Append("·");
            sb.Append(str);
        }
        else
        {
            sb.Append(str);
        }
    }

    private void OnDisable()
    {
        // Disabling drops the swipe subscription and the hover flag, so Update stops easing until
        // the pointer enters again.
        PluginsHvrInputManager.UnRegisterOnTouchingSwipeUpDown(OnTouchingSwipeUpDown);
        this.isHovered = false;
    }
    private void OnTouchingSwipeUpDown(float yDistance)
    {
        if (!this.isHovered) { return; }

        // A swipe shifts the target from the current value, e.g. a value of 1 and a swipe of 0.2
        // give 0.8.
        aimValue = contentRect.verticalScrollbar.value - yDistance;//重新定义
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovered = true;
        PluginsHvrInputManager.RegisterOnTouchingSwipeUpDown(OnTouchingSwipeUpDown);
        // Starting from the current value means hovering alone does not move the scroll.
        aimValue = contentRect.verticalScrollbar.value;

        IntelligenceLightManager.instance.Reset();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovered = false;
        PluginsHvrInputManager.UnRegisterOnTouchingSwipeUpDown(OnTouchingSwipeUpDown);
    }

    private void Update()
    {
        if (!isHovered) { return; }
        //緩動聚焦
        isEasing = true;
        // Moves at most 3 units per second; at 60 frames a second that is 0.05 per frame, so going
        // from 1 to 0.8 takes four frames.
        contentRect.verticalScrollbar.value = Mathf.MoveTowards(contentRect.verticalScrollbar.value, aimValue, Time.deltaTime * 3);
        isEasing = false;
    }

    public void OnDragScrollbar(float value)
    {
        // Changes made by Update itself are ignored; otherwise each eased step would become the
        // new target and the easing would stop.
        if (isEasing) { return; }
        aimValue = value;
    }

    private void OnDestroy()
    {
        PluginsHvrInputManager.UnRegisterOnTouchingSwipeUpDown(OnTouchingSwipeUpDown);
    }
}
