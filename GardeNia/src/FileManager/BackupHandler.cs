using GardeNia.Logging;
using GardeNia.Registry;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using static GardeNia.Logging.LogHandler;

namespace GardeNia.FileManager
{
    internal class BackupHandler
    {
        public static string SaveDir
        {
            get
            {
                var saveDir = Path.Combine(AppData.RoamingPath, Resources.App_Resources_Resources_Temporary_File_Save_Folder);
                if (!Directory.Exists(saveDir))
                {
                    Directory.CreateDirectory(saveDir);
                }
                return saveDir;
            }
        }
        public static string TodaySaveDir
        {
            get
            {
                var today = DateTime.Now;
                var format = today.ToString("yyyyMMdd");
                var path = Path.Combine(SaveDir, format);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public static string Save(string path)
        {
            Trace.WriteLine("[ INFO ] Saving " + path + " in temporary folder");
            var newFileName = Path.GetFileName(path);
            return Save(path, newFileName);
        }

        private static string Save(string from, string newFileName)
        {
            var newPath = Path.Combine(TodaySaveDir, newFileName ?? "");
            if (File.Exists(newPath))
            {
                return Save(from, Tools.IncrementFileName(newFileName));
            }
            Trace.WriteLine("[ SAVE ] Saving " + newPath);

            File.Move(from, newPath);
            var cacheFilePath = from + Resources.App_Hub_Folder_Cache_Extension;
            if (File.Exists(cacheFilePath))
            {
                File.Delete(cacheFilePath);
            }

            return newPath;
        }

        private static string[] GetDirs()
        {
            return Directory.GetDirectories(SaveDir);
        }
        public static string GetNameWithoutIncrement(string path)
        {
            var name = Path.GetFileName(path);
            //"^(.*) \([0-9]*\)(\..*)$"
            var regex = new Regex("^(.*) \\([0-9]*\\)(\\..*)$");
            var match = regex.Match(name);

            if (!match.Success)
                return name;

            var rtn = match.Groups[1].Value + match.Groups[2].Value;
            Trace.WriteLine(rtn);
            return rtn;

        }

        public static bool Exists(string path)
        {
            FileInfo fileInfo = new(path);
            var size = fileInfo.Length;
            var fileNameWithoutInc = GetNameWithoutIncrement(path);

            foreach (var i in GetDirs())
            {
                foreach (var p in Directory.GetFiles(i))
                {
                    var otherFileNameWithoutInc = GetNameWithoutIncrement(p);
                    FileInfo otherFileInfo = new(p);
                    var otherSize = otherFileInfo.Length;
                    if (fileNameWithoutInc == otherFileNameWithoutInc && size == otherSize)
                        if (AreFileEqual(fileInfo, otherFileInfo))
                            return true;
                    Trace.WriteLine(p);

                }
            }
            return false;
        }

        private static bool AreFileEqual(FileInfo a, FileInfo b)
        {
            var arr = (int)Math.Ceiling(a.Length / 8.0);
            using (FileStream f1 = a.OpenRead())
            using (FileStream f2 = b.OpenRead())
            {
                byte[] t1 = new byte[8];
                byte[] t2 = new byte[8];
                for (int i = 0; i < arr; i++)
                {
                    f1.Read(t1, 0, 8);
                    f2.Read(t2, 0, 8);
                    if (BitConverter.ToInt64(t1, 0) != BitConverter.ToInt64(t2, 0))
                        return false;
                }
            }
            return true;


        }


        private static DateTime FolderPathToDate(string path)
        {
            var name = Path.GetFileName(path);
            try
            {
                return DateTime.ParseExact(name, "yyyyMMdd", CultureInfo.InvariantCulture);

            }
            catch
            {
                LogHandler.Log("[ ERRO ] Failed to parse backup's " + name + " directory name. Date not found.");
                return DateTime.Now;
            }
        }


        public static void ClearOld()
        {
            foreach (var dir in Directory.GetDirectories(SaveDir))
            {
                var today = DateTime.Now.Date;
                var folderDate = FolderPathToDate(dir);
                var diff = today.Subtract(folderDate).TotalDays;
                if (diff > GetBackupTime())
                {
                    try
                    {
                        Directory.Delete(dir, true);
                    }
                    catch
                    {
                        Trace.WriteLine($"[ ERRO ] Could not delete {diff} days old backup folder {dir}");
                    }
                }
            }
        }

        public static int GetBackupTime()
        {
            return int.Parse(Globals.Registry.Get(RegKey.BackupTime));
        }

        public static void SetBackupTime(int day)
        {
            Globals.Registry.Set(RegKey.BackupTime, day.ToString());
        }

    }
}
