/*
 * Wraps one controller from the HVR SDK in static state, so any script can query it or subscribe
 * to gestures. Start picks the controller, recenters it and sets the camera clip planes, and the
 * static query methods that use that controller need Start to have run first. Each frame, Update
 * polls the back button, left/right swipes, vertical touch drags and the trigger, then dispatches
 * to the registered handlers. Swipe and confirm handlers are multicast, while vertical drags reach
 * only the most recently registered listener. Back handling keeps a stack and invokes one current
 * handler.
 */
using System;
using System.Collections.Generic;
using HVRCORE;
using UnityEngine;

namespace PluginsTools
{
	internal class PluginsHvrInputManager : MonoBehaviour
	{
		private static bool lockView = false;

		public static bool LockView
		{
			get { return lockView; }
			set { lockView = value; }
		}

		/// <summary>
		/// This gates OnSwipe. As a static auto-property it starts false, so left/right swipe
		/// events fire only after a caller enables it.
		/// </summary>
		public static bool CanSwipe { get; set; }

		private static IController controller;

		private const float nearClipPlane = 0.05f;

		private const float farClipPlane = 600000f;

		private const float ButtonBackLongPressedTime = 1.0f;

		//静态事件
		private static Action onTouchpadSwipeRight = null;

		private static Action onTouchpadSwipeLeft = null;

		/// <summary>
		/// Only the last entry receives drag deltas, so a new registration shadows earlier ones
		/// until it unregisters.
		/// </summary>
		private static List<Action<float>> swipeUpDownList = new List<Action<float>>();

		private static Action swipeBtnUp = null;

		private static Action onClickConfirm = null;

		private static Vector2 touchpadTouchPos = Vector2.zero;

		//静态事件
		private static Action onBack = null;

		private static float buttonBackPressedTime = 0.0f;

		/// <summary>
		/// The back and confirm handlers share this field, so a click of either one blocks the
		/// other for the next clickInterval frames.
		/// </summary>
		private int lastClickFrame = 0;

		private const int clickInterval = 20;

		private const float TOUCH_THRESHOLD = 0.03f;

		private bool swipeOn;

		private static List<Action> onBackStack = new List<Action>();

		private void Start()
		{
			//初始关联手柄
			var handle = HvrApi.GetControllerHandle();
			// At least two valid indices are needed here. With fewer, indexing [1] throws and
			// controller stays null.
			int[] indices = handle.GetValidIndices();
			//右手柄
			controller = handle.GetControllerByIndex(indices[1]);
			controller.ResetCenter();

			HVRPluginCore.HVR_SetClipPlaneParams(nearClipPlane, farClipPlane);
		}

		/// <summary>
		///     控制器右滑事件
		/// </summary>
		public static void RegisterOnTouchpadSwipeRight(Action onTouchpadSwipeRight)
		{
			PluginsHvrInputManager.onTouchpadSwipeRight += onTouchpadSwipeRight;
		}

		public static void UnRegisterOnTouchpadSwipeRight(Action onTouchpadSwipeRight)
		{
			PluginsHvrInputManager.onTouchpadSwipeRight -= onTouchpadSwipeRight;
		}

		/// <summary>
		///     控制器左滑事件
		/// </summary>
		public static void RegisterOnTouchpadSwipeLeft(Action onTouchpadSwipeLeft)
		{
			PluginsHvrInputManager.onTouchpadSwipeLeft += onTouchpadSwipeLeft;
		}

		public static void UnRegisterOnTouchpadSwipeLeft(Action onTouchpadSwipeLeft)
		{
			PluginsHvrInputManager.onTouchpadSwipeLeft -= onTouchpadSwipeLeft;
		}

		/// <summary>
		///     上滑下滑
		/// </summary>
		public static void RegisterOnTouchingSwipeUpDown(Action<float> onTouchingSwipeUpDown)
		{
			swipeUpDownList.Add(onTouchingSwipeUpDown);
		}

		public static void UnRegisterOnTouchingSwipeUpDown(Action<float> onTouchingSwipeUpDown)
		{
			swipeUpDownList.Remove(onTouchingSwipeUpDown);
		}

		public static void RegisterOnSwipeBtnUp(Action action)
		{
			swipeBtnUp += action;
		}

		public static void UnRegisterOnSwipeBtnUp(Action action)
		{
			swipeBtnUp -= action;
		}
		/// <summary>
		///     手柄确认按键
		/// </summary>
		public static void RegisterOnClickConfirm(Action onClickConfirm)
		{
			PluginsHvrInputManager.onClickConfirm += onClickConfirm;
		}

		public static void UnRegisterOnClickConfirm(Action onClickConfirm)
		{
			PluginsHvrInputManager.onClickConfirm -= onClickConfirm;
		}

		/// <summary>
		///     手柄返回键
		/// </summary>
		public static void PushRegisterOnBack(Action onBack)
		{
			// Assigning rather than adding makes the newest handler the only active one, while the
			// list keeps earlier handlers for when this one is popped. Example: pushing A and then
			// B gives onBack = B and a stack of [A, B].
			PluginsHvrInputManager.onBack = onBack;
			onBackStack.Add(onBack);
		}

		public static void PopUnRegisterOnBack(Action onBack)
		{
			// Removing a handler that is not the current one leaves onBack unchanged, but its
			// stack entry is still dropped.
			PluginsHvrInputManager.onBack -= onBack;
			// When the same handler was pushed more than once, LastIndexOf removes the newest
			// copy.
			int index = onBackStack.LastIndexOf(onBack);
			if (index < 0)
			{
				VRLogger.LogError("[PluginsHvrInputManager]:PopUnRegister error!");
			}
			else
			{
				onBackStack.RemoveAt(index);
			}

			// Continuing the example: popping B leaves onBack null and the stack as [A], so A
			// becomes active again.
			if (PluginsHvrInputManager.onBack == null
			    && onBackStack.Count > 0)
			{
				PluginsHvrInputManager.onBack = onBackStack[onBackStack.Count - 1];
			}
		}

		public static void PushRegisterNullOnBack()
		{
			// Pushing a handler that only logs blocks the back button for every handler beneath
			// it, until PopRegisterNullOnBack removes it.
			PushRegisterOnBack(NullBackAction);
		}

		public static void PopRegisterNullOnBack()
		{
			PopUnRegisterOnBack(NullBackAction);
		}

		private static void NullBackAction()
		{
			VRLogger.Log("[PluginsHvrInputManager]:NullBackAction.");
		}
		/// <summary>
		/// 手柄是否是左手模式
		/// </summary>
		public static bool IsLeftHandMode()
		{
			return HvrApi.GetControllerHandle().IsLeftHandMode();
		}

		private void Update()
		{
			OnBackButton();

			OnSwipe();

			OnTouchingSwipe();

			OnClickConfirm();
		}

		private void OnTouchingSwipe()
		{
			if (controller.IsButtonDown(ButtonType.Touchpad))
			{
				controller.GetTouchpadTouchPos(ref touchpadTouchPos);
				swipeOn = false;
			}
			else if (controller.IsButtonPressed(ButtonType.Touchpad))
			{
				Vector2 pos = Vector2.zero;
				controller.GetTouchpadTouchPos(ref pos);

				if (swipeUpDownList != null
				    && swipeUpDownList.Count > 0)
				{
					// The delta is measured from the previous frame, not from touch down, because
					// touchpadTouchPos is overwritten below each frame. Example: y moving from
					// 0.50 to 0.54 gives 0.04, which passes 0.03 and starts the drag. A following
					// move to 0.55 still sends 0.01, because the flag stays on.
					float deltaY = pos.y - touchpadTouchPos.y;
					if (Mathf.Abs(deltaY) > TOUCH_THRESHOLD)
					{
						this.swipeOn = true;
					}

					if (this.swipeOn && deltaY != 0)
					{
						swipeUpDownList[swipeUpDownList.Count - 1].Invoke(deltaY);
					}
				}

				// The position is stored even when no listener is registered, so the next delta is
				// always measured from this frame.
				touchpadTouchPos = pos;
			}
			else if (controller.IsButtonUp(ButtonType.Touchpad))
			{
				if (this.swipeOn)
				{
					if (swipeUpDownList != null
					    && swipeUpDownList.Count > 0)
					{
						// A final 0 tells the active listener that the drag ended. swipeBtnUp
						// fires only if a drag actually started.
						swipeUpDownList[swipeUpDownList.Count - 1].Invoke(0);
					}

					if (swipeBtnUp != null)
					{
						swipeBtnUp();
					}
				}

				this.swipeOn = false;
			}
		}

		private void OnBackButton()
		{
			if (controller.IsButtonDown(ButtonType.Nav))
			{
				VRLogger.Log("click BackBtn");
				buttonBackPressedTime = 0;
			}
			else if (controller.IsButtonPressed(ButtonType.Nav))
			{
				buttonBackPressedTime += Time.deltaTime;
			}
			else if (controller.IsButtonUp(ButtonType.Nav))
			{
				// A release after holding for 1 s or longer counts as a long press and does not
				// invoke the back handler.
				if (buttonBackPressedTime >= ButtonBackLongPressedTime)
				{
					buttonBackPressedTime = 0;
					return;
				}

				// A release counts as a click only if more than 20 frames have passed since the
				// last click. A release that comes too soon still moves lastClickFrame, so rapid
				// tapping keeps being ignored.
				if ((Time.frameCount - lastClickFrame) > clickInterval)
				{
					if (onBack != null)
					{
						onBack();
					}

					lastClickFrame = Time.frameCount;
				}
				else
				{
					lastClickFrame = Time.frameCount;
				}
			}
		}

		private void OnSwipe()
		{
			if (!CanSwipe)
			{
				return;
			}

			// Right is tested first, so a frame that reports both directions fires only the right
			// handler.
			if (controller.IsTouchpadSwipeRight())
			{
				if (onTouchpadSwipeRight != null)
				{
					VRLogger.LogDebug("onTouchpadSwipeRight");
					onTouchpadSwipeRight();
				}
			}
			else if (controller.IsTouchpadSwipeLeft())
			{
				if (onTouchpadSwipeLeft != null)
				{
					VRLogger.LogDebug("onTouchpadSwipeLeft");
					onTouchpadSwipeLeft();
				}
			}
		}

		private void OnClickConfirm()
		{
			// Unlike the back button, a trigger press that is too soon does not update
			// lastClickFrame. Example: a click at frame 100 blocks a press at frame 110 but allows
			// one at frame 121.
			if (controller.IsButtonDown(ButtonType.Trigger)
			    && (Time.frameCount - lastClickFrame) > clickInterval)
			{
				if (onClickConfirm != null)
				{
					onClickConfirm();
				}

				lastClickFrame = Time.frameCount;
			}
		}

		public static int GetTouchpadTouchPos(ref Vector2 pos)
		{
			return controller.GetTouchpadTouchPos(ref pos);
		}

		public static int ResetCenter()
		{
			return controller.ResetCenter();
		}

		public static ControllerStatus GetControllerStatus()
		{
			return controller.GetControllerStatus();
		}

		public static int GetPosture(ref Posture pose)
		{
			return controller.GetPosture(ref pose);
		}

		public static bool IsButtonDown(ButtonType button)
		{
			return controller.IsButtonDown(button);
		}

		public static bool IsButtonPressed(ButtonType button)
		{
			return controller.IsButtonPressed(button);
		}

		public static bool IsButtonUp(ButtonType button)
		{
			return controller.IsButtonUp(button);
		}

		public static int GetTriggerData(ref float data)
		{
			return controller.GetTriggerData(ref data);
		}

		public static bool IsTouchpadSwipeRight()
		{
			return controller.IsTouchpadSwipeRight();
		}

		public static bool IsTouchpadSwipeLeft()
		{
			return controller.IsTouchpadSwipeLeft();
		}

		public static bool IsTouchpadSwipeDown()
		{
			return controller.IsTouchpadSwipeDown();
		}

		public static bool IsTouchpadSwipeUp()
		{
			return controller.IsTouchpadSwipeUp();
		}

		public static bool IsActivated()
		{
			// This returns true only for the Activated status, and HvrControllerVisual uses it to
			// skip posture updates.
			return controller.GetControllerStatus() == ControllerStatus.Activated;
		}

		public static bool IsButtonConfirmPressed()
		{
			return controller.IsButtonPressed(ButtonType.Trigger);
		}

		public static bool IsButtonConfirmUp()
		{
			return controller.IsButtonUp(ButtonType.Trigger);
		}

		public static bool IsButtonConfirmDown()
		{
			return controller.IsButtonDown(ButtonType.Trigger);
		}

		public static bool IsTouchpadTouching()
		{
			return controller.IsTouchpadTouching();
		}

		public static bool IsTouchpadTouchDown()
		{
			return controller.IsTouchpadTouchDown();
		}

		public static bool IsTouchpadTouchUp()
		{
			return controller.IsTouchpadTouchUp();
		}
	}
}
