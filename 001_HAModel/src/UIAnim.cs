/*
 * Serializable set of tween settings for a UI element. Four flags switch the move, scale, alpha
 * and angle channels on or off. Each channel has start and end values, a curve type, a delay and a
 * duration.
 */
using System;
using UnityEngine;

[Serializable]
public class UIAnim
{
	public bool AnimMove;
	public bool AnimScale;
	public bool AnimAlpha;
	public bool AnimAngle;
	public Vector3 startPos;
	public Vector3 endPos;

	public Vector3 endScale;
	public Vector3 startScale;

	public float startAlpha;
	public float endAlpha;
	public Vector3 startAngle;

	public Vector3 endAngle;

	public bool RotateByOrigin;

	public AnimCurvesType MoveAnimCurveType;

	public AnimCurvesType ScaleAnimCurveType;

	public AnimCurvesType AlphaAnimCurveType;

	public AnimCurvesType AngleAnimCurveType;

	public float MoveAnimDelayTime;

	public float MoveAnimTime;

	public float ScaleAnimDelayTime;

	public float ScaleAnimTime;

	public float AlphaAnimDelayTime;

	public float AlphaAnimTime;

	public float AngleAnimDelayTime;

	public float AngleAnimTime;
}
