using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Android;
using HVRController;
using UnityEngine;
using Xunit;

// The video surface plugin, the controller API, the SDK logger and the analytics events, each
// through the first commit's code on the stand-ins.
public class PartsTests
{
    private static void Start()
    {
        Host.Reset();
        AndroidHost.Reset();
    }

    [Fact]
    public void TheTextureSizeReachesTheSurfaceWhenItIsMadeAndEventIdsStartAtTheEventBase()
    {
        Start();
        PluginInterface.SetTexResolusion(1920, 960);
        IntPtr surface = PluginInterface.GetSurface();
        PluginInterface.SetTexResolusion(3840, 1920);
        // The record of the native stand-in: initialized, width, height, event_base, …
        Assert.Equal((1920, 960), (Marshal.ReadInt32(surface, 4), Marshal.ReadInt32(surface, 8)));
        // The later size reaches the same record that the first GetSurface returned; the pointer
        // is not fetched again.
        PluginInterface.GetSurface();
        Assert.Equal((3840, 1920), (Marshal.ReadInt32(surface, 4), Marshal.ReadInt32(surface, 8)));

        // The event count is read first, so only the two calls below are counted.
        int events = Marshal.ReadInt32(surface, 28);
        PluginInterface.eventBase = 100;
        PluginInterface.CleanFrame();
        PluginInterface.DestroyTexture();

        // … event_base, brightness, texture_id, last_event, event_count
        Assert.Equal(100, Marshal.ReadInt32(surface, 12));
        // Event ids follow the new base: the last one is 107 with eventBase set to 100.
        Assert.Equal(107, Marshal.ReadInt32(surface, 24));
        // Two calls, two events.
        Assert.Equal(2, Marshal.ReadInt32(surface, 28) - events);
    }

    [DllImport("hvrcontroller")]
    private static extern void Hvr_Controller_Set_Data(int handle, ref HVRControllerNative.ControllerCtx data);

    /// <summary>
    /// The default rotation (0, 0, 0, 1) is the identity quaternion in x, y, z, w order.
    /// </summary>
    private static void Device(HVRControllerPlugin.ControllerStatus status, uint buttons, float[] rotation = null)
    {
        HVRControllerNative.ControllerCtx ctx = new HVRControllerNative.ControllerCtx
        {
            status = status, buttons = buttons, touchPos = new float[2],
            rotation = rotation ?? new float[] { 0, 0, 0, 1 }, accelerometer = new float[3], gyroscope = new float[3]
        };
        Hvr_Controller_Set_Data(0, ref ctx);
        Host.Step(); // read at the end of this frame …
    }

    [Fact]
    public void AButtonIsDownForOneFrameAndUpOnReleaseAndOnlyWhileConnected()
    {
        Start();
        new GameObject("HVRController").AddComponent<HVRControllerCore>();
        Host.Step();
        Assert.False(Host.QuitRequested);
        // 1 << 1 = 2 is the click bit of the buttons mask.
        const uint click = 1 << 1;

        Device(HVRControllerPlugin.ControllerStatus.Connected, click);
        Host.Step(); // … and seen by the next one.
        // Down and pressed are both true on the first frame the press is seen.
        Assert.Equal((true, true, false), (HVRControllerPlugin.isClickButtonDown(), HVRControllerPlugin.isClickButtonPressed(), HVRControllerPlugin.isClickButtonUp()));
        Host.Step();
        Assert.Equal((false, true, false), (HVRControllerPlugin.isClickButtonDown(), HVRControllerPlugin.isClickButtonPressed(), HVRControllerPlugin.isClickButtonUp()));
        Device(HVRControllerPlugin.ControllerStatus.Connected, 0);
        Host.Step();
        Assert.Equal((false, false, true), (HVRControllerPlugin.isClickButtonDown(), HVRControllerPlugin.isClickButtonPressed(), HVRControllerPlugin.isClickButtonUp()));

        // The orientation is the device's before any recentring, and recentring while the
        // controller points straight back turns that way to the front.
        Assert.True(HVRControllerPlugin.GetControllerOrientation().w > 0.999f);
        // (0, 1, 0, 0) is a half turn about the y axis, pointing straight back.
        Device(HVRControllerPlugin.ControllerStatus.Connected, 0, new float[] { 0, 1, 0, 0 });
        Host.Step();
        HVRControllerPlugin.ResetYaw(Vector3.forward);
        Host.Step();
        // Abs is used because q and -q are the same rotation, so w may come out near -1.
        Assert.True(Math.Abs(HVRControllerPlugin.GetControllerOrientation().w) > 0.999f);

        Device(HVRControllerPlugin.ControllerStatus.Scanning, click);
        Host.Step();
        Assert.Equal(HVRControllerPlugin.ControllerStatus.Scanning, HVRControllerPlugin.GetControllerStatus());
        // While scanning, the click bit is not reported as pressed.
        Assert.False(HVRControllerPlugin.isClickButtonPressed());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LogCallsReachTheSdkLoggerWithTheirLevel()
    {
        Start();
        StringWriter log = new StringWriter();
        Host.Log = log;
        try
        {
            VRLogger.LogDebug("parts-debug");
            VRLogger.LogWarning("parts-warning");
            VRLogger.LogError("parts-error");
            VRLogger.LogAssertion("parts-assertion");
        }
        finally
        {
            Host.Log = null;
        }
        // The SDK stand-in's vrLogger marks the level as Debug.Log does; the tag is not kept.
        Assert.Equal(new[] { "parts-debug", "Warning: parts-warning", "Error: parts-error", "Error: parts-assertion" },
            Array.FindAll(log.ToString().Split(Environment.NewLine), l => l.Contains("parts-")));
    }

    [Fact]
    public void APlayControlEventCarriesItsActionNumberAndPlaySourceOnlyForActionsFourToNine()
    {
        Start();
        PluginsTools.VideoSDKManager.Init();
        // Pause is sent as action "4", inside four to nine, so the play source fields are sent.
        // Volume is "2", so they are not.
        HACaller.CallAnalyticsEvent(new HAModel.V007PlayCtrl("vol-1", V007V018Action.Pause, "10", "20", "src-9", "column").AjObj);
        HACaller.CallAnalyticsEvent(new HAModel.V007PlayCtrl("vol-1", V007V018Action.Volume, "3", "5", "src-9", "column").AjObj);

        // Other SDK calls may be recorded by Init; only the analytics events are compared.
        List<Recorded> sent = AndroidHost.Records.FindAll(r => r.Call == "onAnalyticsEvent");
        Assert.Equal(new[] { "V007PlayCtrl", "V007PlayCtrl" }, sent.ConvertAll(r => r.Event));
        Assert.Equal(new Dictionary<string, string>
        {
            ["srcType"] = "1", ["srcId"] = "vol-1", ["action"] = "4", ["actionCatalog"] = "UI", ["playType"] = "1",
            ["from"] = "10", ["to"] = "20", ["playSourceId"] = "src-9", ["playSourceType"] = "column"
        }, sent[0].Values);
        Assert.Equal(("2", "3", "5"), (sent[1].Values["action"], sent[1].Values["from"], sent[1].Values["to"]));
        Assert.False(sent[1].Values.ContainsKey("playSourceId") || sent[1].Values.ContainsKey("playSourceType"));
    }
}
