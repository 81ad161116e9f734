using System.Runtime.CompilerServices;
using GardeNia.Schema.Database;

namespace GardeNia.Tests;

/// <summary>
/// The pages that AppData writes for the embedded browser, and HTMLBuilder, which runs their
/// functions and handles the messages they post: a name renamed on either side fails here.
/// </summary>
public class PagesTests
{
    public static TheoryData<string, string[], string[]> Pages => new()
    {
        { nameof(Resources.File_Html_History), new[] { "appendTable" }, new[] { "HistoryLoaded" } },
        { nameof(Resources.File_Html_About), new[] { "setUrl", "setVersion" }, new[] { "AboutLoaded", "SendLogs" } },
        {
            nameof(Resources.File_Html_Settings), new[] { "setFolder", "setAutostart", "setBackupTimeText" },
            new[] { "SettingsLoaded", "SettingsChangeFolder", "SettingsSetAutostartOn", "SettingsSetAutostartOff", "SettingsSetBackupTime#", "SettingsOpenBackup", "SettingsSynchronize", "SettingsDisconnect", "SendLogs" }
        },
        { nameof(ObriLio.Resources.welcome), Array.Empty<string>(), new[] { "WelcomeLoaded", "OpenHub", "OpenGMA" } },
    };

    [Theory]
    [MemberData(nameof(Pages))]
    public void Page_DefinesTheFunctionsHtmlBuilderRuns_AndPostsTheMessagesItHandles(string page, string[] functions, string[] messages)
    {
        string html = page == nameof(ObriLio.Resources.welcome) ? ObriLio.Resources.welcome : Resources.ResourceManager.GetString(page)!;
        string builder = File.ReadAllText(SourceFile("GardeNia/src/Browser/HTMLBuilder.cs"));

        foreach (string function in functions)
        {
            Assert.Contains($"function {function}(", html);
            Assert.Contains($"{function}(", builder);
        }
        Assert.Contains("CefSharp.PostMessage(", html);
        foreach (string message in messages)
        {
            Assert.Contains($"'{message}", html);
            Assert.Contains(message.EndsWith('#') ? $"\"{message.TrimEnd('#')}\"" : $"case \"{message}\":", builder);
        }
    }

    [Fact]
    public void HistoryRow_CallsThePagesPostMessage_AndUsesBootstrapClassesThatTheBuildShips()
    {
        string row = new HistoryEntry("13:49:12", "a.pdf", "", "Déposé", "", Array.Empty<string>(), 1, "https://ged.example/", "", null).ToHtmlTr();

        Assert.StartsWith("<tr onclick='postMessage(", row);
        Assert.Contains("function postMessage(message) {\n            CefSharp.PostMessage(message);", Resources.File_Html_History.ReplaceLineEndings("\n"));
        Assert.Contains(".text-center", Resources.File_CSS_Bootstrap);
        Assert.Contains(".text-end", Resources.File_CSS_Bootstrap);
        Assert.Equal("", Resources.File_Html_Blank.Split("<body>")[1].Split("</body>")[0]);
    }

    private static string SourceFile(string path, [CallerFilePath] string self = "")
    {
        return Path.Combine(Path.GetDirectoryName(self)!, "..", "..", path);
    }
}
