/*
 * Builds the tweens for one poster page switching to the next or previous page, with separate
 * inspector settings for each direction. Init must run first, because it caches the PosterCom
 * children and this object's PosterGrid. Each switch then resets one shared tween group. It fills
 * the group with an alpha fade per poster material, one Y rotation of this object and one fade of
 * the grid, then returns the group. When the group ends it calls the action given to
 * SetOnSwitchEnd. GetConfiguration and SetConfiguration copy all sixteen settings out to and in
 * from a configuration object.
 */
using System;
using UnityEngine;

public class SubCategoryPageSwitchTween : MonoBehaviour
{
	private PosterCom[] allPosters;

	private PosterGrid posterGrid;

    /// <summary>
    /// One group is reused for every switch, so starting a new switch resets whatever the previous
    /// switch had queued.
    /// </summary>
    private HWTweenGroup tweenGroup = new HWTweenGroup();

    private Action onSwitchEnd;

	[Header("Next Alpha To")]
	public float nextAlphaDuration;
	/// <summary>
	/// The 0 to 1 range is enforced only by the inspector slider; SetConfiguration copies values in
	/// without clamping.
	/// </summary>
	[Range(0.0f, 1.0f)]
	public float nextAlphaEndValue;
	public float nextAlphaDelay;
	public AnimCurvesType nextAlphaAnimCurvesType;

	[Header("Next Angle Delta")]
	public float nextAngleDuration;
	public float nextAngleDeltaY;
	public float nextAngleDelay;
	public AnimCurvesType nextAngleAnimCurvesType;

	[Header("Previous Alpha To")]
	public float previousAlphaDuration;
	[Range(0.0f, 1.0f)]
	public float previousAlphaEndValue;
	public float previousAlphaDelay;
	public AnimCurvesType previousAlphaAnimCurvesType;

	[Header("Previous Angle Delta")]
	public float previousAngleDuration;
	public float previousAngleDeltaY;
	public float previousAngleDelay;
	public AnimCurvesType previousAngleAnimCurvesType;

	public void Init()
	{
		// Passing true also collects posters on inactive children, so hidden posters fade along
		// with the rest.
		allPosters = transform.GetComponentsInChildren<PosterCom>(true);
		posterGrid = transform.GetComponent<PosterGrid>();
	}

	public void SetOnSwitchEnd(Action onSwitchEnd)
	{
		this.onSwitchEnd = onSwitchEnd;
	}

    private void OnSwitchEnd()
    {
        // With no action set, the end of a switch does nothing here.
        if (onSwitchEnd != null)
        {
            onSwitchEnd();
        }
    }

    private void PosterTitleSwithToNext(PosterGrid posterGrid)
    {
        AlphaTween alphaTween = posterGrid.AlphaTo(nextAlphaDuration, nextAlphaEndValue)
            .SetDelayTime(nextAlphaDelay)
            .SetAnimCurvesType(nextAlphaAnimCurvesType) as AlphaTween;
        tweenGroup.AddTween(alphaTween);
    }

    private void SwithOnePosterToNext(Transform transform)
    {
        // Reading Renderer.material gives this renderer its own material instance, so each poster
        // fades on its own copy rather than on a shared asset.
        Material material = transform.GetComponent<Renderer>().material;

        AlphaTween alphaTween = material.AlphaTo(nextAlphaDuration, nextAlphaEndValue)
            .SetDelayTime(nextAlphaDelay)
            .SetAnimCurvesType(nextAlphaAnimCurvesType) as AlphaTween;
        tweenGroup.AddTween(alphaTween);
    }

    private void SwitchOneGridToNext()
    {
        // The rotation is a delta applied only on Y, taken from the current angle, so each switch
        // turns the page by another nextAngleDeltaY.
        AngleTween angleTween = transform.AngleDelta(nextAngleDuration, new Vector3(0.0f, nextAngleDeltaY, 0.0f), false)
            .SetDelayTime(nextAngleDelay)
            .SetAnimCurvesType(nextAngleAnimCurvesType) as AngleTween;
        tweenGroup.AddTween(angleTween);
    }

    private void PosterTitleSwithToPrevious(PosterGrid posterGrid)
    {
        AlphaTween alphaTween = posterGrid.AlphaTo(previousAlphaDuration, previousAlphaEndValue)
            .SetDelayTime(previousAlphaDelay)
            .SetAnimCurvesType(previousAlphaAnimCurvesType) as AlphaTween;
        tweenGroup.AddTween(alphaTween);
    }

    private void SwithOnePosterToPrevious(Transform transform)
    {
        Material material = transform.GetComponent<Renderer>().material;

        AlphaTween alphaTween = material.AlphaTo(previousAlphaDuration, previousAlphaEndValue)
            .SetDelayTime(previousAlphaDelay)
            .SetAnimCurvesType(previousAlphaAnimCurvesType) as AlphaTween;
        tweenGroup.AddTween(alphaTween);
    }

    private void SwitchOneGridToPrevious()
    {
        AngleTween angleTween = transform.AngleDelta(previousAngleDuration, new Vector3(0.0f, previousAngleDeltaY, 0.0f), false)
            .SetDelayTime(previousAngleDelay)
            .SetAnimCurvesType(previousAngleAnimCurvesType) as AngleTween;
        tweenGroup.AddTween(angleTween);
    }

	public HWTweenGroup SwithToNext()
	{
        // Reset clears the group before the end callback and the new tweens are added. With 5
        // posters the group ends up holding 5 poster fades, 1 rotation and 1 title fade, which
        // makes 7 tweens.
        tweenGroup.Reset();
        tweenGroup.SetOnEnd(OnSwitchEnd);

		for(int i=0;i<allPosters.Length;++i)
		{
			SwithOnePosterToNext(allPosters[i].transform);
		}
        SwitchOneGridToNext();
		PosterTitleSwithToNext(posterGrid);

        // The group is returned so the caller can hold or run the switch.
        return tweenGroup;
	}

    public HWTweenGroup SwithToPrevious()
	{
        tweenGroup.Reset();
        tweenGroup.SetOnEnd(OnSwitchEnd);

		// Same order as SwithToNext, but it uses the previous-direction settings.
		for(int i=0;i<allPosters.Length;++i)
		{
			SwithOnePosterToPrevious(allPosters[i].transform);
		}
        SwitchOneGridToPrevious();
		PosterTitleSwithToPrevious(posterGrid);

        return tweenGroup;
	}

	public SubCategoryPageSwitchTweenConfiguration GetConfiguration()
	{
		// Every copied field is a float or an enum value, so changing the returned object does not
		// affect this component.
		SubCategoryPageSwitchTweenConfiguration configuration = new SubCategoryPageSwitchTweenConfiguration(){
			nextAlphaDuration = nextAlphaDuration,
			nextAlphaEndValue = nextAlphaEndValue,
			nextAlphaDelay = nextAlphaDelay,
			nextAlphaAnimCurvesType = nextAlphaAnimCurvesType,

			nextAngleDuration = nextAngleDuration,
			nextAngleDeltaY = nextAngleDeltaY,
			nextAngleDelay = nextAngleDelay,
			nextAngleAnimCurvesType = nextAngleAnimCurvesType,

			previousAlphaDuration = previousAlphaDuration,
			previousAlphaEndValue = previousAlphaEndValue,
			previousAlphaDelay = previousAlphaDelay,
			previousAlphaAnimCurvesType = previousAlphaAnimCurvesType,

			previousAngleDuration = previousAngleDuration,
			previousAngleDeltaY = previousAngleDeltaY,
			previousAngleDelay = previousAngleDelay,
			previousAngleAnimCurvesType = previousAngleAnimCurvesType
		};

		return configuration;
	}

	public void SetConfiguration(SubCategoryPageSwitchTweenConfiguration configuration)
	{
		if (configuration == null)
		{
			// A null configuration leaves all current settings untouched.
			return;
		}

		nextAlphaDuration = configuration.nextAlphaDuration;
		nextAlphaEndValue = configuration.nextAlphaEndValue;
		nextAlphaDelay = configuration.nextAlphaDelay;
		nextAlphaAnimCurvesType = configuration.nextAlphaAnimCurvesType;

		nextAngleDuration = configuration.nextAngleDuration;
		nextAngleDeltaY = configuration.nextAngleDeltaY;
		nextAngleDelay = configuration.nextAngleDelay;
		nextAngleAnimCurvesType = configuration.nextAngleAnimCurvesType;

		previousAlphaDuration = configuration.previousAlphaDuration;
		previousAlphaEndValue = configuration.previousAlphaEndValue;
		previousAlphaDelay = configuration.previousAlphaDelay;
		previousAlphaAnimCurvesType = configuration.previousAlphaAnimCurvesType;

		previousAngleDuration = configuration.previousAngleDuration;
		previousAngleDeltaY = configuration.previousAngleDeltaY;
		previousAngleDelay = configuration.previousAngleDelay;
		previousAngleAnimCurvesType = configuration.previousAngleAnimCurvesType;
	}
}
