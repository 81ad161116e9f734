using System.Runtime.CompilerServices;
using GardeNia.FileManager;

namespace GardeNia.Tests;

internal static class TestFolder
{
    /// <summary>
    /// Points the application's AppData folders at temporary folders of this test run.
    /// </summary>
    [ModuleInitializer]
    internal static void UseForAppData()
    {
        AppData.RoamingPath = New();
        AppData.LocalPath = New();
    }

    public static string New()
    {
        string path = Path.Combine(Path.GetTempPath(), "gardenia-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }
}
