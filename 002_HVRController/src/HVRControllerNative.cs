/*
 * Declares the P/Invoke entry points of the native hvrcontroller library and the ControllerCtx
 * layout it returns. HVRControllerCore calls InitController once in Awake, UpdateController from
 * its end-of-frame coroutine, GetControllerData in Update at most once per frame, and
 * UnInitController on application quit.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace HVRController
{
    class HVRControllerNative
    {
        /// <summary>
        /// Field order and the inline array sizes set by ByValArray must match the native struct,
        /// because the marshaller copies it by position; reordering fields would scramble every
        /// reading.
        /// </summary>
        internal struct ControllerCtx 
	    {
            internal HVRControllerPlugin.ControllerStatus status;                                              // the state of controller.
            internal int batteryLevel;                                                                          // battery level.
            internal uint buttons;                                                                              // button type.
            internal float trigger;                                                                             // trigger [0,1].
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] internal float[] touchPos;                     // Finger touching the touchpad.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] internal float[] rotation;                     // orientation quaternion.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] internal float[] accelerometer;                // Accleration Data.[m/s^2]
	        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] internal float[] gyroscope;                    // angular acceleration.[rad/s^2]
        }  

        private const string m_HVRControllerLib = "hvrcontroller";

        [DllImport(m_HVRControllerLib)]
        internal static extern void InitController();

        [DllImport(m_HVRControllerLib)]
        internal static extern void UpdateController(int mHandler);

        [DllImport(m_HVRControllerLib)]
        internal static extern ControllerCtx GetControllerData(int mHandler);

        [DllImport(m_HVRControllerLib)]
        internal static extern void UnInitController();
    }
}
