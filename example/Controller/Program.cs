// The example of the controller plugin (002_HVRController): a GameObject with HVRControllerCore
// reads the controller, and the caller asks HVRControllerPlugin what it reads. The device's side
// is the native stand-in (stubs/native/hvrcontroller.c): each command on standard input sets the
// state it reports, then two frames run (the component takes the state at the end of the first and
// reads it in the second) and the example prints what HVRControllerPlugin reports:
//   status Connected|Disconnected|Scanning|Connecting|Error | buttons [touchpad] [click] [app]
//   [home] [left] [right] (the ones held; touchpad: a finger on it) | trigger 0..1 | touch X Y
//   | battery 0..15 | reset (HVRControllerPlugin.ResetYaw, facing forward) | quit
//   dotnet run --project example/Controller < example/Controller/sample.txt
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using HVRController;
using UnityEngine;

internal static class Program
{
    /// <summary>The device's state as the native library lays it out (ControllerCtx).</summary>
    private struct DeviceState
    {
        internal HVRControllerPlugin.ControllerStatus status;
        internal int batteryLevel;
        internal uint buttons;
        internal float trigger;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] internal float[] touchPos;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] internal float[] rotation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] internal float[] accelerometer;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] internal float[] gyroscope;
    }

    [DllImport("hvrcontroller")]
    private static extern void Hvr_Controller_Set_Data(int handle, ref DeviceState data);

    // The device's button bits, in the order of the names.
    private static readonly string[] s_Buttons = { "touchpad", "click", "app", "home", "", "left", "right" };

    private static void Main()
    {
        // Held straight ahead, so the orientation is what ResetYaw makes of it.
        DeviceState device = new DeviceState
        {
            touchPos = new float[2], rotation = new float[] { 0, 0, 0, 1 }, accelerometer = new float[3], gyroscope = new float[3]
        };
        new GameObject("HVRController").AddComponent<HVRControllerCore>();
        Host.Step();

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] cmd = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (cmd.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            switch (cmd[0])
            {
                case "status":
                    device.status = Enum.Parse<HVRControllerPlugin.ControllerStatus>(cmd[1], true);
                    break;
                case "buttons":
                    device.buttons = 0;
                    for (int i = 1; i < cmd.Length; i++)
                    {
                        device.buttons |= 1u << Array.IndexOf(s_Buttons, cmd[i]);
                    }
                    break;
                case "trigger":
                    device.trigger = Number(cmd[1]);
                    break;
                case "touch":
                    device.touchPos = new[] { Number(cmd[1]), Number(cmd[2]) };
                    break;
                case "battery":
                    device.batteryLevel = int.Parse(cmd[1], CultureInfo.InvariantCulture);
                    break;
                case "reset":
                    HVRControllerPlugin.ResetYaw(Vector3.forward);
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("  unknown command");
                    continue;
            }
            Hvr_Controller_Set_Data(0, ref device);
            Host.Step();
            Host.Step();
            Report();
        }
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>What the caller reads from HVRControllerPlugin.</summary>
    private static void Report()
    {
        Console.WriteLine("  status {0}, battery {1}, trigger {2:F2}", HVRControllerPlugin.GetControllerStatus(), HVRControllerPlugin.GetBatteryLevel(), HVRControllerPlugin.GetTriggerData());
        Console.WriteLine("  click  " + Button(HVRControllerPlugin.isClickButtonDown(), HVRControllerPlugin.isClickButtonPressed(), HVRControllerPlugin.isClickButtonUp()));
        Console.WriteLine("  app    " + Button(HVRControllerPlugin.isAppButtonDown(), HVRControllerPlugin.isAppButtonPressed(), HVRControllerPlugin.isAppButtonUp()));
        Console.WriteLine("  home   " + Button(HVRControllerPlugin.isHomeButtonDown(), HVRControllerPlugin.isHomeButtonPressed(), HVRControllerPlugin.isHomeButtonUp()));
        Console.WriteLine("  left   pressed {0}, right pressed {1}", Yes(HVRControllerPlugin.isLeftButtonPressed()), Yes(HVRControllerPlugin.isRightButtonPressed()));
        Vector2 at = HVRControllerPlugin.GetTouchpadTouchPos();
        Console.WriteLine("  touch  down {0}, touching {1}, up {2}, at ({3:F2}, {4:F2})", Yes(HVRControllerPlugin.isTouchpadTouchDown()), Yes(HVRControllerPlugin.isTouchpadTouching()), Yes(HVRControllerPlugin.isTouchpadTouchUp()), at.x, at.y);
        Console.WriteLine("  orientation " + HVRControllerPlugin.GetControllerOrientation());
    }

    private static string Button(bool down, bool pressed, bool up) => string.Format("down {0}, pressed {1}, up {2}", Yes(down), Yes(pressed), Yes(up));

    private static string Yes(bool b) => b ? "yes" : "no";
}
