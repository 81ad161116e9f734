using GardeNia.FileManager;
using GardeNia.Logging;

namespace GardeNia.Tests;

public class FileManagerTests
{
    [Fact]
    public void Save_MovesAnUploadedFileToTodaysBackup_RenamesItOnAClash_AndRemovesItsSideFile()
    {
        string hub = TestFolder.New();
        string file = Path.Combine(hub, "facture.pdf");
        string sideFile = file + Resources.App_Hub_Folder_Cache_Extension;
        var saved = new List<string>();

        for (int i = 0; i < 3; i++)
        {
            File.WriteAllText(file, "contenu " + i);
            File.WriteAllText(sideFile, "MENU42");
            saved.Add(BackupHandler.Save(file));
            Assert.False(File.Exists(file));
            Assert.False(File.Exists(sideFile));
        }

        string today = Path.Combine(AppData.RoamingPath, Resources.App_Resources_Resources_Temporary_File_Save_Folder, DateTime.Now.ToString("yyyyMMdd"));
        Assert.Equal(new[] { "facture.pdf", "facture (1).pdf", "facture (2).pdf" }, saved.Select(Path.GetFileName));
        Assert.All(saved, path => Assert.Equal(today, Path.GetDirectoryName(path)));
        Assert.Equal("contenu 2", File.ReadAllText(saved[2]));
        Assert.All(saved, path => Assert.Equal("facture.pdf", BackupHandler.GetNameWithoutIncrement(path)));
    }

    [Fact]
    public void Log_AppendsToTheDailyLogFile_AndLogToZip_HoldsOnlyTheLogFiles()
    {
        LogHandler.Init();
        string logs = Path.Combine(AppData.RoamingPath, Resources.Log_Directory_Name);
        string message = "[ INFO ] envoi " + Guid.NewGuid();

        LogHandler.Log(message);
        File.WriteAllText(Path.Combine(logs, "notes.txt"), "pas un journal");

        string daily = Path.Combine(logs, $"{DateTime.Now:yyyy-MM-dd}.{Resources.Log_File_Extension}");
        Assert.Contains(" : " + message, File.ReadAllText(daily));

        using MemoryStream stream = LogHandler.LogToZip();
        stream.Seek(0, SeekOrigin.Begin);
        using var zip = Ionic.Zip.ZipFile.Read(stream);
        var entry = Assert.Single(zip.Entries);
        Assert.EndsWith(Path.GetFileName(daily), entry.FileName);
        using var reader = new StreamReader(entry.OpenReader());
        Assert.Contains(message, reader.ReadToEnd());
    }
}
