/*
 * Connects a handheld controller's native library and Java plugin to Unity code on Android.
 * HVRControllerCore's Awake keeps a single instance, runs native and Java initialization once, and
 * creates the shared static arrays. Each frame, Update saves the previous button mask, pulls a
 * fresh ControllerCtx for controller 0 and applies the stored yaw offset to its orientation.
 * Meanwhile a coroutine asks the native side to refresh at the end of every frame.
 * HVRControllerPlugin is the static facade that games call: its accessors read slot 0 of those
 * arrays, most of them only while the status is Connected.
 */
using UnityEngine;
using System.Collections;


namespace HVRController
{
    /// <summary>
    /// Must be on an active object in the scene on Android before any HVRControllerPlugin call,
    /// because the static arrays those calls index are created only in Awake.
    /// </summary>
    public class HVRControllerCore : MonoBehaviour
    {
        /// <summary>
        /// Holds the first instance to wake; any later instance removes itself in Awake.
        /// </summary>
        private static HVRControllerCore mControllerInstance = null;
        /// <summary>
        /// Static, so native and Java init run once even if the component is recreated;
        /// OnApplicationQuit clears it.
        /// </summary>
        private static bool isInit = false;
        private static AndroidJavaClass mJavaClass = null;

        void Awake()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (mControllerInstance != null)
                {
                    // DestroyImmediate(this) removes only this component, not its GameObject, so
                    // the duplicate never polls or starts a refresh loop.
                    DestroyImmediate(this);
                    return;
                }
                mControllerInstance = this;
                // Kept in a static so OnApplicationQuit can call Exit on the same class.
                mJavaClass = new AndroidJavaClass("com.galvorio.vrlab.controller.HVRController");

                if (isInit == false)
                {
                    // Native init runs before the Java Init call.
                    HVRControllerNative.InitController();

                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    int result = -1;
                    if (mJavaClass != null)
                    {
                        // Passes the current activity and 0, the integer value of
                        // SingleController.
                        result = mJavaClass.CallStatic<int>("Init", new object[] { jo, (int)ControllerNums.SingleController});
                    }

                    // Because result starts at -1, this covers both a failed Init and a missing
                    // Java class; the app asks to quit, yet isInit is still set below.
                    if (result == -1)
                    {
                       Application.Quit();
                    }
                    isInit = true;
                }
                // Sized for one controller: slot 0 holds the latest ctx, the previous button mask
                // and the rotation state the accessors read.
                mControllerData = new HVRControllerNative.ControllerCtx[1];
                mButtonsPrevData = new uint[1];
                mRotationData = new RotationData[1];
                // A default Quaternion is all zeros, not identity; without this line, every
                // corrected orientation would be zero until ResetYaw runs.
                mRotationData[0].m_YawError = Quaternion.identity;
            }
        }

        private Coroutine mUpdateCoroutine;

        void OnEnable()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // The handle is kept so OnDisable can stop exactly this loop.
                mUpdateCoroutine = StartCoroutine(UpdateControllerFunc());
            }
        }

        void Update()
        {
            // m_PrevFrameCount is static, so data is read once per rendered frame. The previous
            // mask must be saved before the fetch, or GetButtonDown and GetButtonUp would compare
            // a frame with itself.
            if (Time.frameCount != m_PrevFrameCount)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    m_PrevFrameCount = Time.frameCount;
                    mButtonsPrevData[0] = mControllerData[0].buttons;
                    mControllerData[0] = HVRControllerNative.GetControllerData(0);

                    // When the controller is not connected, the new ctx is still stored, but
                    // m_Value keeps its last corrected orientation.
                    if (mControllerData[0].status != HVRControllerPlugin.ControllerStatus.Connected)
                        return;

                    // The native rotation array is read as x, y, z, w; x and y are negated while z
                    // and w pass through unchanged.
                    Quaternion rotation = new Quaternion(-mControllerData[0].rotation[0], -mControllerData[0].rotation[1], mControllerData[0].rotation[2], mControllerData[0].rotation[3]);

                    rotationCorrection(rotation, 0);

                    // This runs only when mControllerNums is DualControllers, and repeats the same
                    // steps for slot 1.
                    if (mControllerNums == ControllerNums.DualControllers)
                    {
                        mButtonsPrevData[1] = mControllerData[1].buttons;
                        mControllerData[1] = HVRControllerNative.GetControllerData(1);

                        if (mControllerData[1].status != HVRControllerPlugin.ControllerStatus.Connected)
                            return;

                        rotation = new Quaternion(-mControllerData[1].rotation[0], -mControllerData[1].rotation[1], mControllerData[1].rotation[2], mControllerData[1].rotation[3]);

                        rotationCorrection(rotation, 1);
                    }
                }
            }
        }

        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

        /// <summary>
        /// Runs after rendering each frame, so each native refresh lands between one frame's Update
        /// read and the next.
        /// </summary>
        IEnumerator UpdateControllerFunc()
        {
            while (true)
            {
                yield return waitForEndOfFrame;

                // The cast gives 0, the id of the first controller; DualControllers casts to 1,
                // the second.
                HVRControllerNative.UpdateController((int)ControllerNums.SingleController);

                if (mControllerNums == ControllerNums.DualControllers)
                {
                    HVRControllerNative.UpdateController((int)ControllerNums.DualControllers);
                }
            }
        }

        /// <summary>
        /// Stopping here and restarting in OnEnable keeps at most one refresh loop per enable
        /// cycle.
        /// </summary>
        void OnDisable()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (mUpdateCoroutine != null)
                {
                    StopCoroutine(mUpdateCoroutine);
                    mUpdateCoroutine = null;
                }
            }
        }

        void OnApplicationQuit()
        {
            // isInit only becomes true in the Android branch of Awake, so elsewhere this teardown
            // is skipped, and it runs once.
            if (isInit == true)
            {
                AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject aObject = aClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (mJavaClass != null)
                {
                    // Java Exit runs before native UnInitController, the reverse of the init order
                    // in Awake.
                    mJavaClass.CallStatic("Exit");
                }
                HVRControllerNative.UnInitController();
                isInit = false;
            }
        }

        // Record rotation data.
        internal struct RotationData
        {
            /// <summary>
            /// Holds the orientation from Update after the x and y flip, before yaw correction;
            /// ResetYaw measures against it.
            /// </summary>
            internal Quaternion m_RawValue;       // The raw value.
            /// <summary>
            /// Set to identity in Awake until ResetYaw sets it.
            /// </summary>
            internal Quaternion m_YawError;       // The horizontal offset value.
            /// <summary>
            /// Computed as m_YawError * m_RawValue, so the yaw turn is applied about world up on
            /// top of the controller's own rotation.
            /// </summary>
            internal Quaternion m_Value;          // Correction value.
        }

        /// <summary>
        /// Frame number of the last poll in Update.
        /// </summary>
        private static int m_PrevFrameCount;

        private enum ControllerNums
        {
            SingleController = 0,
            DualControllers = 1,           
        }

        /// <summary>
        /// Decides whether Update and the coroutine also handle slot 1.
        /// </summary>
        private ControllerNums mControllerNums;

        /// <summary>
        /// Button mask from before the latest fetch; compared with mControllerData to detect press
        /// and release edges.
        /// </summary>
        static private uint[] mButtonsPrevData;

        /// <summary>
        /// Written in Update and read by every HVRControllerPlugin accessor.
        /// </summary>
        internal static HVRControllerNative.ControllerCtx[] mControllerData;

        internal static RotationData[] mRotationData;

        /// <summary>
        /// Used by GetAngle to extend atan's range past plus or minus half pi.
        /// </summary>
        private const float kPi = 3.14159265f;                           
        private const float kPiOver2 = kPi / 2.0f;   

        // HVR only performs offset correction on the horizontal plane editing.
        private static void rotationCorrection(Quaternion q, int mHandle)
        {
            mRotationData[mHandle].m_RawValue = q;
            mRotationData[mHandle].m_Value = mRotationData[mHandle].m_YawError * mRotationData[mHandle].m_RawValue;
        }

        // Check Status. 
        internal static bool GetButton(uint buttonMask, int mHandle)
        {
            // True while any bit of buttonMask is set in the latest mask.
            return ((mControllerData[mHandle].buttons & buttonMask) != 0);
        }

        // Check Status Down.
        internal static bool GetButtonDown(uint buttonMask, int mHandle)
        {
            // Example with ClickButton (mask 2): previous 0b000 and current 0b010 give true, but
            // only on that frame; on the next frame the previous mask is also 0b010, so the result
            // is false.
            return (((mButtonsPrevData[mHandle] & buttonMask) == 0) && ((mControllerData[mHandle].buttons & buttonMask) != 0));
        }

        // Check Status Up.
        internal static bool GetButtonUp(uint buttonMask, int mHandle)
        {
            // The mirror of GetButtonDown: true only on the first frame a bit clears, e.g.
            // previous 0b010 and current 0b000 with mask 2.
            return (((mButtonsPrevData[mHandle] & buttonMask) != 0) && ((mControllerData[mHandle].buttons & buttonMask) == 0));
        }
        
        // Reset horizontal offset.
        internal static void ResetYaw(Vector3 forward, int mHandle)
        {
            // The offset is the target heading minus the current raw heading. Example: forward
            // (1,0,0) gives GetAngle(0,1) = pi/2, and raw identity gives yaw 0, so m_YawError =
            // Euler(0, 90, 0) and the corrected controller then points along +x.
            mRotationData[mHandle].m_YawError = Quaternion.Euler(0.0f, Mathf.Rad2Deg * (GetAngle(forward.z, forward.x) - GetYaw(mRotationData[mHandle].m_RawValue)), 0.0f);
        }

        /// <summary>
        /// Gives the angle of point (x, y) in radians, like Atan2 but in [-pi/2, 3pi/2). For x &lt;
        /// 0 it adds pi to atan(y/x): (-1,-1) gives pi/4 + pi = 5pi/4, the same direction as
        /// -3pi/4. The origin returns 0.
        /// </summary>
        private static float GetAngle(float x, float y)
        {
            if (x == 0.0f)
            {
                if (y > 0.0f)
                {
                    return kPiOver2;
                }
                else if (y < 0.0f)
                {
                     return -kPiOver2;
                }
            }
            else
            {
                float angle;
                angle = Mathf.Atan(y /x);
                if (x < 0.0f)
                {
                    angle += kPi;
                }
                return angle;
            }
            return 0.0f;
        }

        private static float GetYaw(Quaternion q)
        {
            // Rotates world forward by q and passes z first, so 0 means facing +z and pi/2 means
            // facing +x, matching the sign of Unity's rotation about y.
            Vector3 v = q * Vector3.forward;
            return GetAngle(v.z, v.x);
        }

        internal enum ControllerButton
        {
            TouchPadButton = (1 << 0),
            ClickButton = (1 << 1),
            AppButton = (1 << 2),
            HomeButton = (1 << 3),
            LeftButton = (1 << 5),
            RightButton = (1 << 6),
        }
    }

    /// <summary>
    /// Static accessors for controller 0; their values come from the arrays Update fills, so they
    /// change at most once per frame.
    /// </summary>
    public class HVRControllerPlugin
    {
        public enum ControllerStatus
        {
            Disconnected = 0,
            Scanning = 1,
            Connecting = 2,
            Connected = 3,
            Error = 4,
        }

  		public static void ResetYaw(Vector3 forward)
  		{
            // 0 - the id of controller.
            ushort mHandle = 0;

            // Only a connected controller has its yaw offset reset; otherwise the call does
            // nothing.
            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                //Set the horizontal angle deviation of the handle to zero.
                HVRControllerCore.ResetYaw(forward, mHandle);
            }
        }

        public static float GetTriggerData()
        {
            // 0 - the id of controller.
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                // Obtain the measure range. [0.0, 1.0].
                return HVRControllerCore.mControllerData[mHandle].trigger;
            }
            // Neutral value when the controller is not connected.
            return 0.0f;
        }

        public static Quaternion GetControllerOrientation()
        {
            // 0 - the id of controller.
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                // Obtain the direction data of controller.
                return HVRControllerCore.mRotationData[mHandle].m_Value;
            }
			// Identity means no rotation while disconnected.
			return Quaternion.identity;
        }

        public static bool isTouchpadTouching()
        {
            // 0 - the id of controller.
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                //Check whether touchpad is touching.
                return HVRControllerCore.GetButton((uint)HVRControllerCore.ControllerButton.TouchPadButton, mHandle);
            }
            return false;
        }

        public static bool isTouchpadTouchDown()
        {
            // 0 - the id of controller.
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                // Check whether touchpad is touching down.
                return HVRControllerCore.GetButtonDown((uint)HVRControllerCore.ControllerButton.TouchPadButton, mHandle);
            }
            return false;
        }

        public static bool isTouchpadTouchUp()
        {
            // 0 - the id of controller.
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                // Check whether touchpad is touching up.
                return HVRControllerCore.GetButtonUp((uint)HVRControllerCore.ControllerButton.TouchPadButton, mHandle);
            }
            return false;
        }

        public static Vector2 GetTouchpadTouchPos()
        {
            // 0 - the id of controller.
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                //Obtain the coordinate data for touching the touchpad.
                return new Vector2(HVRControllerCore.mControllerData[mHandle].touchPos[0], HVRControllerCore.mControllerData[mHandle].touchPos[1]);
            }
            return Vector2.zero;
        }

        public static Vector3 GetGyroscope()
        {
            // 0 - the id of controller.
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                //Obtain the angular acceleration of controller.[rad/s^2]
                return new Vector3(-HVRControllerCore.mControllerData[mHandle].gyroscope[0], -HVRControllerCore.mControllerData[mHandle].gyroscope[1], HVRControllerCore.mControllerData[mHandle].gyroscope[2]);
            }
			return new Vector3(0, 0, 0);
        }

        public static Vector3 GetAccelerometer()
        {
            // 0 - the id of controller.
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                //Obtain the linear acceleration of controller.[m/s^2]
                return new Vector3(HVRControllerCore.mControllerData[mHandle].accelerometer[0], HVRControllerCore.mControllerData[mHandle].accelerometer[1], -HVRControllerCore.mControllerData[mHandle].accelerometer[2]);
            }
			return new Vector3(0, 0, 0);
        }

        // There are several methods of ClickButton, AppButton, HomeButton, whether pressed, whether button down and button up.

        public static bool isClickButtonPressed()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButton((uint)HVRControllerCore.ControllerButton.ClickButton, mHandle);
            }
            return false;
        }

        public static bool isClickButtonDown()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButtonDown((uint)HVRControllerCore.ControllerButton.ClickButton, mHandle);
            }
            return false;
        }

        public static bool isClickButtonUp()
        {

            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButtonUp((uint)HVRControllerCore.ControllerButton.ClickButton, mHandle);
            }
            return false;
        }

        public static bool isAppButtonPressed()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButton((uint)HVRControllerCore.ControllerButton.AppButton, mHandle);
            }
            return false;
        }

        public static bool isAppButtonDown()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButtonDown((uint)HVRControllerCore.ControllerButton.AppButton, mHandle);
            }
            return false;
        }

        public static bool isAppButtonUp()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButtonUp((uint)HVRControllerCore.ControllerButton.AppButton, mHandle);
            }
            return false;       
        }

        public static bool isHomeButtonPressed()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButton((uint)HVRControllerCore.ControllerButton.HomeButton, mHandle);
            }
            return false;
        }

        public static bool isHomeButtonDown()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButtonDown((uint)HVRControllerCore.ControllerButton.HomeButton, mHandle);
            }
            return false;
        }

        public static bool isHomeButtonUp()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButtonUp((uint)HVRControllerCore.ControllerButton.HomeButton, mHandle);
            }
            return false;
        }

        //Get Controller State.
        public static ControllerStatus GetControllerStatus()
        {
            ushort mHandle = 0;

            // No connection check, so this can also report Disconnected, Scanning, Connecting or
            // Error.
            return HVRControllerCore.mControllerData[mHandle].status;
        }     

        // There are two methods called LeftButton and RightButton.
        public static bool isLeftButtonPressed()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButton((uint)HVRControllerCore.ControllerButton.LeftButton, mHandle);
            }
            return false;
        }

        public static bool isRightButtonPressed()
        {
            ushort mHandle = 0;

            if (HVRControllerCore.mControllerData[mHandle].status == ControllerStatus.Connected)
            {
                return HVRControllerCore.GetButton((uint)HVRControllerCore.ControllerButton.RightButton, mHandle);
            }
            return false;
        }

        //Get The Controller Battery Level.
		/// <summary>
		///	 min:0, max:15.
		/// </summary>
		/// <returns>
		/// controller battery level.
		/// </returns>
        public static int GetBatteryLevel()
        {
            ushort mHandle = 0;
            // Not gated on Connected; returns whatever the latest ctx holds.
            return HVRControllerCore.mControllerData[mHandle].batteryLevel;
        }
    }
}
