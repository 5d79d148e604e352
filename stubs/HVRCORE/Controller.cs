// Stands in for the headset SDK's controller (IController) and its data types. The host (the
// example player, the tests) drives the one controller through the static members: Press,
// Release, Touch, Lift, Swipe, Rotation, Connected, LeftHandMode. The controller takes in the
// host's changes one step per frame, on the first read of a frame, so a Press and a Release given
// together come out as a down edge on one frame and an up edge on the next. A down or up edge, a
// touch-down or touch-up and a swipe each hold for that one frame.
using System.Collections.Generic;
using UnityEngine;

namespace HVRCORE
{
	public enum ButtonType
	{
		Trigger,
		Touchpad,
		Nav,
	}

	public enum ControllerStatus
	{
		Disconnected,
		Activated,
	}

	public struct Posture
	{
		public Quaternion rotation;
	}

	public interface IController
	{
		ControllerStatus GetControllerStatus();

		int GetPosture(ref Posture pose);

		int GetTouchpadTouchPos(ref Vector2 pos);

		int GetTriggerData(ref float data);

		bool IsButtonDown(ButtonType button);

		bool IsButtonPressed(ButtonType button);

		bool IsButtonUp(ButtonType button);

		bool IsTouchpadSwipeDown();

		bool IsTouchpadSwipeLeft();

		bool IsTouchpadSwipeRight();

		bool IsTouchpadSwipeUp();

		bool IsTouchpadTouchDown();

		bool IsTouchpadTouchUp();

		bool IsTouchpadTouching();

		int ResetCenter();
	}

	public class Controller : IController
	{
		public enum SwipeDirection
		{
			Up,
			Down,
			Left,
			Right,
		}

		private class ButtonState
		{
			public readonly Queue<bool> Pending = new Queue<bool>();
			public bool Now;
			public bool Before;
		}

		private static readonly Dictionary<ButtonType, ButtonState> buttons = new Dictionary<ButtonType, ButtonState>
		{
			{ ButtonType.Trigger, new ButtonState() },
			{ ButtonType.Touchpad, new ButtonState() },
			{ ButtonType.Nav, new ButtonState() },
		};

		// A null entry is a lift of the finger.
		private static readonly Queue<Vector2?> pendingTouches = new Queue<Vector2?>();
		private static Vector2? touch;
		private static Vector2? touchBefore;

		private static readonly Queue<SwipeDirection> pendingSwipes = new Queue<SwipeDirection>();
		private static SwipeDirection? swipe;

		private static int sampledFrame = -1;

		/// <summary>
		/// Whether the controller is switched on and paired; off, it reports Disconnected and no
		/// input.
		/// </summary>
		public static bool Connected = true;

		public static bool LeftHandMode;

		public static Quaternion Rotation = Quaternion.identity;

		public static void Press(ButtonType button)
		{
			buttons[button].Pending.Enqueue(true);
		}

		public static void Release(ButtonType button)
		{
			buttons[button].Pending.Enqueue(false);
		}

		/// <summary>
		/// Puts the finger on the touchpad at the position, or moves it there.
		/// </summary>
		public static void Touch(Vector2 position)
		{
			pendingTouches.Enqueue(position);
		}

		public static void Lift()
		{
			pendingTouches.Enqueue(null);
		}

		public static void Swipe(SwipeDirection direction)
		{
			pendingSwipes.Enqueue(direction);
		}

		/// <summary>
		/// Back to a connected, right-handed controller at rest with nothing pending.
		/// </summary>
		public static void Reset()
		{
			foreach (ButtonState state in buttons.Values)
			{
				state.Pending.Clear();
				state.Now = false;
				state.Before = false;
			}
			pendingTouches.Clear();
			touch = null;
			touchBefore = null;
			pendingSwipes.Clear();
			swipe = null;
			sampledFrame = -1;
			Connected = true;
			LeftHandMode = false;
			Rotation = Quaternion.identity;
		}

		private readonly bool present;

		internal Controller(bool present)
		{
			this.present = present;
		}

		/// <summary>
		/// Takes in one pending change of each button, of the touch and of the swipe, once per frame.
		/// Returns whether this controller gives input.
		/// </summary>
		private bool Sample()
		{
			int frame = Time.frameCount;
			if (frame != sampledFrame)
			{
				sampledFrame = frame;
				foreach (ButtonState state in buttons.Values)
				{
					state.Before = state.Now;
					if (state.Pending.Count > 0)
					{
						state.Now = state.Pending.Dequeue();
					}
				}

				touchBefore = touch;
				if (pendingTouches.Count > 0)
				{
					touch = pendingTouches.Dequeue();
				}

				swipe = pendingSwipes.Count > 0 ? pendingSwipes.Dequeue() : (SwipeDirection?)null;
			}
			return present && Connected;
		}

		public ControllerStatus GetControllerStatus()
		{
			return present && Connected ? ControllerStatus.Activated : ControllerStatus.Disconnected;
		}

		public int GetPosture(ref Posture pose)
		{
			if (!Sample())
			{
				return -1;
			}
			pose.rotation = Rotation;
			return 0;
		}

		public int GetTouchpadTouchPos(ref Vector2 pos)
		{
			if (!Sample())
			{
				return -1;
			}
			pos = touch ?? Vector2.zero;
			return 0;
		}

		public int GetTriggerData(ref float data)
		{
			if (!Sample())
			{
				return -1;
			}
			data = buttons[ButtonType.Trigger].Now ? 1f : 0f;
			return 0;
		}

		public bool IsButtonDown(ButtonType button)
		{
			return Sample() && buttons[button].Now && !buttons[button].Before;
		}

		public bool IsButtonPressed(ButtonType button)
		{
			return Sample() && buttons[button].Now;
		}

		public bool IsButtonUp(ButtonType button)
		{
			return Sample() && !buttons[button].Now && buttons[button].Before;
		}

		public bool IsTouchpadSwipeDown()
		{
			return Sample() && swipe == SwipeDirection.Down;
		}

		public bool IsTouchpadSwipeLeft()
		{
			return Sample() && swipe == SwipeDirection.Left;
		}

		public bool IsTouchpadSwipeRight()
		{
			return Sample() && swipe == SwipeDirection.Right;
		}

		public bool IsTouchpadSwipeUp()
		{
			return Sample() && swipe == SwipeDirection.Up;
		}

		public bool IsTouchpadTouchDown()
		{
			return Sample() && touch.HasValue && !touchBefore.HasValue;
		}

		public bool IsTouchpadTouchUp()
		{
			return Sample() && !touch.HasValue && touchBefore.HasValue;
		}

		public bool IsTouchpadTouching()
		{
			return Sample() && touch.HasValue;
		}

		public int ResetCenter()
		{
			if (!Sample())
			{
				return -1;
			}
			return 0;
		}
	}
}
