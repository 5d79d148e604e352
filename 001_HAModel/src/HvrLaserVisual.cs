/*
 * Draws a laser line from this object and a dot reticle at whatever the pointer hits. The pointer
 * callbacks store the hit state. LateUpdate first positions and sizes the reticle, then stretches
 * the line either to the hit point or to the maximum distance. The line fades from laserColor to
 * transparent along its length.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HvrLaserVisual : MonoBehaviour
{
	private readonly Vector3 DefaultPointerIntersectionPosition = new Vector3(0, 0, 0);
	/// <summary>
	/// This stays 0 until SetMaxPointerDistance is called, so until then a line with no hit has
	/// zero length.
	/// </summary>
	private float maxPointerDistance; //光标最大距离

	private bool isPointerIntersecting;
	private Vector3 pointerIntersectionPosition;
	private float pointerIntersectionDistance;

	private const float ReticleSize = 0.01f;
	private const float ReticleNotIntersectionScale = 0;
	private const float ReticleIntersectionScale = 1f;

	private LineRenderer lineRenderer;

	//Inspector
	public Color laserColor;

	public GameObject reticle;

	//光标永远保持显示在最前面
	private const int SORTING_ORDER_MAX_VALUE = 32767;
	private const string GlobalMaskTag = "GlobalMask";

	private void Start()
	{
		lineRenderer = base.gameObject.GetComponent<LineRenderer>();

		//设置按键射线和光标，永远保持显示在最前面
		lineRenderer.sortingOrder = SORTING_ORDER_MAX_VALUE;
		reticle.GetComponent<Renderer>().sortingOrder = SORTING_ORDER_MAX_VALUE;

		lineRenderer.startColor = laserColor;
		lineRenderer.endColor = Color.clear;
	}

	private void LateUpdate()
	{
		UpdateReticleScale();
		UpdateLaserLine();
	}

	/// <summary>
	///     更新按键射线的长度和位置
	/// </summary>
	private void UpdateLaserLine()
	{
		lineRenderer.SetPosition(0, base.transform.position);

		//表示从光标出现到消失的过程
		Vector3 newPosition = isPointerIntersecting && pointerIntersectionDistance < maxPointerDistance
			? pointerIntersectionPosition
			: base.transform.position + base.transform.forward * maxPointerDistance;

		lineRenderer.SetPosition(1, newPosition);
	}

	/// <summary>
	///     更新光标的大小
	/// </summary>
	private void UpdateReticleScale()
	{
		if (reticle != null)
		{
			float reticleIntersectionScale;
			if (isPointerIntersecting)
			{
				//调整光标的位置，需要矫正由射线长度引起的误差
				reticle.transform.position = pointerIntersectionPosition;
				reticleIntersectionScale = ReticleIntersectionScale;
			}
			else
			{
				// Without a hit, the reticle sits at this object's origin, and the scale factor of
				// 0 below makes it invisible.
				reticle.transform.localPosition = DefaultPointerIntersectionPosition;
				reticleIntersectionScale = ReticleNotIntersectionScale;
			}

			//光标到射线起点的距离，未碰撞时光标缩放为0
			float distanceFromEyeToReticle = (reticle.transform.position - base.transform.position).magnitude;
			// Size grows linearly with distance so the dot keeps the same apparent size. For
			// example, a hit 3 units away gives 0.01 × 3 × 1 = 0.03.
			float newReticleSize = ReticleSize * (distanceFromEyeToReticle * reticleIntersectionScale);
			reticle.transform.localScale = new Vector3(newReticleSize, newReticleSize, newReticleSize);
		}
	}

	public void SetMaxPointerDistance(float maxPointerDistance)
	{
		this.maxPointerDistance = maxPointerDistance;
	}

	public void OnPointerEnter(RaycastResult raycastResult)
	{
		//遮罩则不可交互
		if (raycastResult.gameObject.CompareTag(GlobalMaskTag))
		{
			OnPointerExit();
			return;
		}

		isPointerIntersecting = true;
		pointerIntersectionPosition = raycastResult.worldPosition;
		pointerIntersectionDistance = raycastResult.distance;
	}

	public void OnPointerHover(RaycastResult raycastResult)
	{
		//遮罩则不可交互
		if (raycastResult.gameObject.CompareTag(GlobalMaskTag))
		{
			OnPointerExit();
			return;
		}

		isPointerIntersecting = true;
		pointerIntersectionPosition = raycastResult.worldPosition;
		pointerIntersectionDistance = raycastResult.distance;
	}

	public void OnPointerExit()
	{
		isPointerIntersecting = false;
		pointerIntersectionPosition = DefaultPointerIntersectionPosition;
		pointerIntersectionDistance = maxPointerDistance;
	}
}
