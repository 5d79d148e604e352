/// <summary>
/// Plain data for switching to the next and to the previous page. For each direction it holds an
/// alpha fade's duration, end value, delay and curve, plus a rotation's duration, delta on the Y
/// axis, delay and curve.
/// </summary>
public class SubCategoryPageSwitchTweenConfiguration
{
    public float nextAlphaDuration;
    public float nextAlphaEndValue;
    public float nextAlphaDelay;
    public AnimCurvesType nextAlphaAnimCurvesType;

    public float nextAngleDuration;
    public float nextAngleDeltaY;
    public float nextAngleDelay;
    public AnimCurvesType nextAngleAnimCurvesType;

    public float previousAlphaDuration;
    public float previousAlphaEndValue;
    public float previousAlphaDelay;
    public AnimCurvesType previousAlphaAnimCurvesType;

    public float previousAngleDuration;
    public float previousAngleDeltaY;
    public float previousAngleDelay;
    public AnimCurvesType previousAngleAnimCurvesType;
}
