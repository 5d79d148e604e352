using System.Collections.Generic;
using HVRCORE;
using PluginsTools;
using UnityEngine;
using Xunit;

public class InputTests
{
    private static List<string> Start()
    {
        Host.Reset();
        Controller.Reset();
        new GameObject("ProjectMgr").AddComponent<PluginsHvrInputManager>();
        // Lets frames run so the new manager is running before any press is made.
        Host.Run(0.5f);
        return new List<string>();
    }

    private static void Back(float heldSeconds)
    {
        Controller.Press(ButtonType.Nav);
        Host.Run(heldSeconds);
        Controller.Release(ButtonType.Nav);
        // Frames after the release let the press be handled before the next step.
        Host.Run(0.5f);
    }

    [Fact]
    public void ShortBackPressReachesTheNewestHandlerAndPoppingRestoresTheOlder()
    {
        List<string> got = Start();
        System.Action home = () => got.Add("home");
        System.Action view = () => got.Add("view");
        PluginsHvrInputManager.PushRegisterOnBack(home);
        PluginsHvrInputManager.PushRegisterOnBack(view);

        Back(0.1f);
        PluginsHvrInputManager.PopUnRegisterOnBack(view);
        Back(0.1f);
        PluginsHvrInputManager.PopUnRegisterOnBack(home);

        Assert.Equal(new[] { "view", "home" }, got);
    }

    [Fact]
    public void LongBackPressIsIgnored()
    {
        List<string> got = Start();
        System.Action handler = () => got.Add("back");
        PluginsHvrInputManager.PushRegisterOnBack(handler);

        // A 1.5 s hold must count as long; the 0.1 s holds above count as short.
        Back(1.5f);
        PluginsHvrInputManager.PopUnRegisterOnBack(handler);

        Assert.Empty(got);
    }
}
