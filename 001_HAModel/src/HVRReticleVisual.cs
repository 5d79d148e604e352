/*
 * Draws a gaze reticle and a fill-style progress ring along this object's forward axis. The public
 * pointer callbacks record whether an interactive object is hit and where, and Update turns that
 * state into the reticle's local position and distance-scaled size every frame. While the pointer
 * stays on a target, hover calls add up time and push the ratio to the ring's material, so the
 * ring fills over the configured gaze time. Entering or exiting resets the fill to zero, and
 * targets tagged GlobalMask or on the Ignore Raycast layer are handled as an exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HVRReticleVisual : MonoBehaviour
{
	private const string GlobalMaskTag = "GlobalMask";
	private const string IGNORE_RAYCAST = "Ignore Raycast";
	private int IgnoreRaycastLayer;

	private float maxPointerDistance; //光标最大距离

	private bool isPointerIntersecting;
	private Vector3 pointerIntersectionPosition;

	//Inspector
	public Transform reticle;

	public Transform process;
	private float processTime;
	private float processFullTime;

	private Vector3 DefaultPointerIntersectionPosition;

	private const int SORTING_ORDER_MAX_VALUE = 32767;

	private const float RETICEL_SCALE = 0.025f;

	private const float PROCESS_SCALE = 0.005f;

	private void Start()
	{
		//设置光标在UI最显示
		reticle.GetComponent<Renderer>().sortingOrder = SORTING_ORDER_MAX_VALUE;
		process.GetComponent<Renderer>().sortingOrder = SORTING_ORDER_MAX_VALUE;

		//设置光标默认的位置（只与z坐标有关）
		DefaultPointerIntersectionPosition = new Vector3(0, 0, 5f);

		//读取设置文件所设置的点击时间
		processFullTime = VRControllerInputModule.FindInputModule().GazeTime;

		IgnoreRaycastLayer = LayerMask.NameToLayer(IGNORE_RAYCAST);
	}

	private void Update()
	{
		UpdateReticle();
	}

	/// <summary>
	///     设置光标射线最大长度
	/// </summary>
	public void SetMaxPointerDistance(float maxPointerDistance)
	{
		this.maxPointerDistance = maxPointerDistance;
	}

	/// <summary>
	///     当光标进入可交互的UI时，执行该函数
	/// </summary>
	public void OnPointerEnter(RaycastResult raycastResult)
	{
		//遮罩不可交互
		if (CanNotInteractive(raycastResult))
		{
			OnPointerExit();
			return;
		}

		isPointerIntersecting = true;
		//光标显示在碰撞点，需根据光标的射线长度调整大小
		pointerIntersectionPosition = raycastResult.worldPosition;

		//显示光标的进度条
		process.gameObject.SetActive(true);

		processTime = 0;
		SetProcess(0);
	}

	/// <summary>
	///     当光标一直处于可交互的UI时，执行该函数
	/// </summary>
	public void OnPointerHover(RaycastResult raycastResult)
	{
		//遮罩不可交互
		if (CanNotInteractive(raycastResult))
		{
			OnPointerExit();
			return;
		}

		isPointerIntersecting = true;
		//光标显示在碰撞点，需根据光标的射线长度调整大小
		pointerIntersectionPosition = raycastResult.worldPosition;

		//光标进度条逐渐加载
		this.processTime += Time.deltaTime;
		// The ratio is not clamped. With a gaze time of 2 s, one second of hover gives 0.5, and
		// anything past 2 s gives values above 1.
		SetProcess(this.processTime / this.processFullTime);
	}

	/// <summary>
	///     当光标处于不可交互的UI或什么都没撞上时，执行该函数
	/// </summary>
	public void OnPointerExit()
	{
		isPointerIntersecting = false;
		//光标显示在射线最大长度处
		pointerIntersectionPosition = DefaultPointerIntersectionPosition;

		//隐藏光标的进度条
		process.gameObject.SetActive(false);

		processTime = 0;
		SetProcess(0);
	}

	private void UpdateReticle()
	{
		if (reticle != null)
		{
			if (isPointerIntersecting)
			{
				// Only the local z of the hit point is kept, so the reticle stays centred on the
				// forward axis at the hit's depth. Scale grows with that depth so the apparent
				// size holds steady; for example, z = 4 gives 0.1 for the reticle and 0.02 for the
				// ring.
				Vector3 reticleLocalPosition =
					new Vector3(0f, 0f, base.transform.InverseTransformPoint(pointerIntersectionPosition).z);

				//更新位置
				reticle.localPosition = reticleLocalPosition;
				//更新大小
				reticle.localScale = Vector3.one * reticleLocalPosition.z * RETICEL_SCALE;

				//更新位置
				process.localPosition = reticleLocalPosition;
				//更新大小(进度条)
				process.localScale = Vector3.one * reticleLocalPosition.z * PROCESS_SCALE;
			}
			else
			{
				//没有碰撞
				//更新位置
				reticle.localPosition = DefaultPointerIntersectionPosition;
				//更新大小
				reticle.localScale = Vector3.one * DefaultPointerIntersectionPosition.z * RETICEL_SCALE;
			}
		}
	}

	//设置进度条的显示
	public void SetProcess(float percent)
	{
		process.GetComponent<Renderer>().material.SetFloat("_Fill", percent);
	}

	private bool CanNotInteractive(RaycastResult raycastResult)
	{
		return raycastResult.gameObject.CompareTag(GlobalMaskTag) || raycastResult.gameObject.layer == IgnoreRaycastLayer;
	}
}
