using System.Diagnostics;
using System.IO;

namespace GardeNia.FileManager
{
    public class CacheHandler
    {
        public CacheHandler(string path)
        {
            Trace.WriteLine($"[ INIT ] Initializing Cache in {path}");
            CachePath = path;
            clear(true);
        }

        public string CachePath { get; set; }

        /// <summary>
        /// Used to ping file in cache to Api.Uploader for File Upload
        /// </summary>
        /// <param name="filePath"></param>
        public void Ping(string filePath)
        {
            Trace.WriteLine($"Trying to ping Cache with new object {filePath}");
            var attributes = File.GetAttributes(filePath);
            if (
                (attributes & FileAttributes.Directory) != FileAttributes.Directory
                && !filePath.EndsWith(Resources.App_Hub_Folder_Cache_Extension)
                )
            {
                MainHandler.uploader.Add(filePath);
                Trace.WriteLine($"Pinged Cache with new object {filePath}");
            }
        }

        public string GetSubPathAfterCache(string path)
        {
            return path.Replace(CachePath, string.Empty);
        }

        public void clear(bool firstClear = false)
        {
            clear(CachePath, firstClear);
        }

        public void clear(string dir, bool firstClear = false)
        {
            if (dir == CachePath)
            {
                Trace.WriteLine("[ INFO ] Clearing cache...");
                Trace.WriteLine($"[ INFO ] First clear : {firstClear}");
            }

            Trace.WriteLine($"[ INFO ] Clearing {dir}");
            string[] directories = Directory.GetDirectories(dir);
            foreach (var directory in directories)
            {
                var subPath = GetSubPathAfterCache(directory);
                if (!Directory.Exists(HubBuilder.GMAPath + subPath))
                {
                    Trace.WriteLine($"[ INFO ] Taking a backup of {directory}");
                    BackupDir(directory);
                }
                else
                {
                    clear(directory, firstClear);
                }
            }

            string[] files = Directory.GetFiles(dir);
            foreach (var file in files)
            {
                if (firstClear
                    && !file.EndsWith(Resources.App_Hub_Folder_Cache_Extension)
                    )
                {
                    var fileStatus = MainHandler.uploader.TestFile(file);
                    Trace.WriteLine(file);
                    Trace.WriteLine(fileStatus);
                    if (fileStatus == 200)
                    {
                        Ping(file);
                    }
                }

                if (!firstClear)
                {
                    if(file.EndsWith(Resources.App_Hub_Folder_Cache_Extension))
                    {
                        if (File.Exists(file))
                        {
                            File.Delete(file);
                        }
                    }
                    else
                    {
                        MoveFileToGMAHub(file);
                    }
                }
            }
        }

        public void BackupDir(string directory)
        {
            string[] directories = Directory.GetDirectories(directory);
            foreach (var dir in directories)
            {
                BackupDir(dir);
            }
            string[] files = Directory.GetFiles(directory);
            foreach (var file in files)
            {
                if (!file.EndsWith(Resources.App_Hub_Folder_Cache_Extension))
                {
                    Ping(file);
                }
                else
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        public void MoveFileToGMAHub(string file)
        {
            if (file.EndsWith(Resources.App_Hub_Folder_Cache_Extension) && File.Exists(file))
            {
                File.Delete(file);
                return;
            }
            var subPath = GetSubPathAfterCache(file);
            var fileInGMAHub = HubBuilder.GMAPath + subPath;
            try
            {
                File.Move(file, fileInGMAHub);
            }
            catch
            {
                BackupHandler.Save(file);
            }
        }
    }
}
