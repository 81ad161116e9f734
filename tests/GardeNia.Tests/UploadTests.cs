using GardeNia.Api;
using GardeNia.FileManager;
using GardeNia.Logging;

namespace GardeNia.Tests;

public class UploadTests
{
    [Fact]
    public void Add_OfAFileWithoutItsMenuSideFile_IsLogged_AndLeavesTheQueueToTheNextThread()
    {
        LogHandler.Init();
        string folder = TestFolder.New();
        string first = Path.Combine(folder, "premier.pdf"), second = Path.Combine(folder, "second.pdf");
        var uploader = new UploaderHandler();

        uploader.Add(first);
        Task.Run(() => uploader.Add(second)).Wait();

        string daily = Path.Combine(AppData.RoamingPath, Resources.Log_Directory_Name, $"{DateTime.Now:yyyy-MM-dd}.{Resources.Log_File_Extension}");
        string log = File.ReadAllText(daily);
        Assert.Contains("Could not upload file " + first, log);
        Assert.Contains("Could not upload file " + second, log);
    }

    [Fact]
    public void TestFile_GivesUpAfterItsRetries_WhenEveryCheckFails()
    {
        // Here every check fails, as with the network down: the API client needs the Windows registry.
        var check = Task.Run(() => new UploaderHandler().TestFile("facture.pdf", "MENU42"));

        Assert.Same(check, Task.WhenAny(check, Task.Delay(TimeSpan.FromSeconds(60))).Result);
        Assert.True(check.IsFaulted);
    }
}
