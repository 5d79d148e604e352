using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

internal static class Setup
{
    // Resources.Load reads the repository's 001_HAModel/Resources/, found above the test's folder.
    [ModuleInitializer]
    internal static void PointAtResources()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj")))
        {
            // BaseDirectory ends with a separator; without the trim GetDirectoryName would return
            // the same folder and never climb.
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        }
        Host.ResourcesRoot = Path.Combine(dir, "001_HAModel", "Resources") + Path.DirectorySeparatorChar;
    }
}
