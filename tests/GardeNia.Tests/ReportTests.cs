using GardeNia.Exception;

namespace GardeNia.Tests;

public class ReportTests
{
    [Fact]
    public void FolderTree_ListsFilesAndSubfolders_AndNamesAFolderThatIsMissing_WithoutThrowing()
    {
        string root = TestFolder.New();
        File.WriteAllText(Path.Combine(root, "a.txt"), "abc");
        Directory.CreateDirectory(Path.Combine(root, "sous"));
        string missing = Path.Combine(root, "absent");

        string tree = LogReport.getArborescenceOfFolder(root);

        Assert.StartsWith($"- {root}\n  + 3 | ", tree);
        Assert.EndsWith($"| a.txt\n  |  - {Path.Combine(root, "sous")}\n", tree);
        Assert.Equal($"- {missing}\n  [ ERROR] Could not read {missing}\n", LogReport.getArborescenceOfFolder(missing));
    }
}
