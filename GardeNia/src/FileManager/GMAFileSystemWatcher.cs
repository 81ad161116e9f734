using GardeNia.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace GardeNia.FileManager
{
    using LogReport = GardeNia.Exception.LogReport;
    using Registry = GardeNia.Registry;

    public class GMAFileSystemWatcher : FileSystemWatcher
    {
        public bool IsDeleted = false;
        public string MenuId { get; set; }
        public string Message { get; set; }
        public bool IsLeaf { get; set; }
        private readonly string DesktopIniPath = System.IO.Path.Combine(Globals.Registry.Get(Registry.RegKey.Hub_Path), "desktop.ini");

        public GMAFileSystemWatcher(string path, string menuId, bool isLeaf = false) : base(path)
        {
            MenuId = menuId;
            IsLeaf = isLeaf;
            NotifyFilter = NotifyFilters.FileName
                | NotifyFilters.DirectoryName
                ;
            Filter = "*";
            IncludeSubdirectories = false;
            EnableRaisingEvents = true;
            Created += OnCreated;
            Error += OnError;
            Changed += GMAFileSystemWatcher_Changed;
            InternalBufferSize = 16 * 1024;
        }

        private void GMAFileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            LogHandler.Log($"[ INFO ] File changed in GMA Folder : {e.FullPath} | Change Type : {e.ChangeType}");
        }

        public void UploadAllInPath()
        {
            Trace.WriteLine("[ INFO ] Upload all in directory " + this.Path);
            Trace.WriteLine("[ LOCK ] Lock GenerationLock to avoid Hub Generation");
            Globals.HubBuilder.GenerationLock.WaitOne();
            //foreach files
            foreach (var file in GetDirectoryFiles(this.Path))
            {
                if (!isDirectory(file))
                {
                    LogHandler.Log("[ INFO ] Uploading remaining file " + file + ".");
                    MoveToCache(file);
                }
            }
            //foreach dir
            var dirs = Directory.GetDirectories(this.Path);
            foreach (var dir in dirs)
            {
                if (!Globals.HubBuilder.IsGMAFileSystemWatcher(dir))
                {
                    LogHandler.Log("[ INFO ] Uploading remaining files in " + dir);
                    MoveFolderToCache(dir, true);
                }
            }
            Trace.WriteLine("[ LOCK ] Releasing GenerationLock");
            Globals.HubBuilder.GenerationLock.Release();
        }

        private void OnCreated(object sender, FileSystemEventArgs e)
        {
            var isDir = isDirectory(e.FullPath);
            LogHandler.Log("[ WATCH] Watcher found : " + e.FullPath);
            Trace.WriteLine(isDir && !Globals.HubBuilder.IsGMAFileSystemWatcher(e.FullPath));
            if (isDir && !Globals.HubBuilder.IsGMAFileSystemWatcher(e.FullPath))
            {
                MoveFolderToCache(e.FullPath, true);
                return;
            }
            if (!isDir && !hasToBeIgnored(e.FullPath))
                MoveToCache(e.FullPath);
        }

        private bool IsFileLocked(FileInfo file)
        {
            try
            {
                var fileAttributes = File.GetAttributes(file.FullName);
                if(fileAttributes.HasFlag(FileAttributes.Directory))
                {
                    Trace.WriteLine(file.FullName);
                }
                try
                {
                    using (FileStream stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        stream.Close();
                    }
                }
                catch (IOException)
                {
                    //the file is unavailable because it is:
                    //still being written to
                    //or being processed by another thread
                    //or does not exist (has already been processed)
                    return true;
                }
            }
            catch
            {
                return false;
            }
            //file is not locked
            return false;
        }

        private void MoveToCache(string file)
        {
            Trace.WriteLine("[ INFO ] Moving " + file + " to cache");
            var subPath = HubBuilder.GetSubPathAfterGMAPath(file);
            var subDirectoryPath = System.IO.Path.GetDirectoryName(subPath) + "\\";
            var toFile = Globals.HubBuilder.GetCachePath() + subPath;
            var fileName = System.IO.Path.GetFileName(file) + Resources.App_Hub_Folder_Cache_Extension;
            var cacheDir = Globals.HubBuilder.GetCachePath() + subDirectoryPath;
            var cacheFile = cacheDir + fileName;
            Directory.CreateDirectory(cacheDir);
            System.Threading.Tasks.Task.Run(() => { MoveToCacheRetry(file, toFile, cacheFile); });
        }
        private void MoveToCacheRetry(string file, string toFile, string cacheFile)
        {
            try
            {
                var fileInfo = new FileInfo(file);
                var retryIncrement = 1;
                while (IsFileLocked(fileInfo))
                {
                    if (!File.Exists(file)) return;
                    Trace.WriteLine("[ WARN ] Waiting for " + file + " to be accessible while trying to move to cache...");
                    Thread.Sleep(Convert.ToInt32(Math.Pow(2, retryIncrement)) * 1000);
                    if (retryIncrement < 14)
                    {
                        retryIncrement++;
                    }
                }

                retryIncrement = 1;
                while (File.Exists(toFile) || File.Exists(cacheFile))
                {
                    Trace.WriteLine("[ WARN ] Cannot move " + file + " because cache files already exist.");
                    Thread.Sleep(Convert.ToInt32(Math.Pow(2, retryIncrement)) * 1000);
                    if (retryIncrement < 14)
                    {
                        retryIncrement++;
                    }

                    Globals.HubBuilder.ClearCache();
                }

                var moved = false;
                retryIncrement = 1;
                //Throwed when file already exists
                while (!moved)
                {
                    try
                    {
                        //create GMA file
                        CreateGMAFile(cacheFile);
                        //upload actual file
                        File.Copy(file, toFile);
                        moved = true;
                    }
                    catch(System.Exception e)
                    {
                        Trace.WriteLine($"[ WARN ] Failed to send {file} to cache. Retrying");
                        Trace.WriteLine(e.Message);
                        Trace.WriteLine(e.StackTrace);
                        Thread.Sleep(Convert.ToInt32(Math.Pow(2, retryIncrement)) * 1000);
                        if (retryIncrement < 14)
                        {
                            retryIncrement++;
                        }
                    }
                }

                if (moved)
                {
                    TryDeleteUntilDone(file);
                    Globals.HubBuilder.PingCache(toFile);

                    Trace.WriteLine("[ INFO ] Moved " + file + " into cache.");
                }
            }
            catch (System.Exception e)
            {
                new LogReport(e).Generate();
            }

        }
        private void MoveFolderToCache(string folder, bool recursive = false)
        {
            try
            {
                var files = GetDirectoryFiles(folder);
                Trace.WriteLine("[ INFO ] Moving folder " + folder + " to cache");
                foreach (var file in files)
                {
                    Trace.WriteLine(file);
                    LogHandler.Log("[ INFO ] Uploading remaining file " + file);
                    MoveToCache(file);
                }

                if (recursive)
                {
                    foreach (var dir in Directory.GetDirectories(folder))
                    {
                        if (!dir.EndsWith("\\" + Resources.App_Hub_Folder_Cache_Folder) && !Globals.HubBuilder.IsGMAFileSystemWatcher(dir))
                        {
                            MoveFolderToCache(dir, recursive);
                        }
                    }
                }

                TryDeleteFolderUntilDeleted(folder, files);
            }
            catch (OutOfMemoryException ex)
            {
                Console.WriteLine("Terminating application unexpectedly...");
                Environment.FailFast($"Out of Memory: {ex.Message}");
            }
            catch (System.Exception e)
            {
                new LogReport(e).Generate();
            }

        }
        public void TryDeleteFolderUntilDeleted(string folder, string[] filesAlreadyMovedToCache, bool newThread = true)
        {
            if (newThread)
            {
                Trace.WriteLine("[ INFO ] Trying to delete " + folder + ".");
                var thread = new Thread(() => TryDeleteFolderUntilDeleted(folder, filesAlreadyMovedToCache, false));
                thread.Start();
                return;
            }
            var isDeleted = false;
            var retryIncrement = 1;

            do
            {
                try
                {
                    while (Directory.Exists(folder) && GetDirectoryFiles(folder).Intersect(filesAlreadyMovedToCache).Any())
                    {
                        Thread.Sleep(Convert.ToInt32(Math.Pow(2, retryIncrement)) * 1000);
                        if (retryIncrement < 14)
                        {
                            retryIncrement++;
                        }
                    }

                    if (Directory.Exists(folder) && GetDirectoryFiles(folder).Length > 0)
                    {
                        LogHandler.Log("[ Info ] Folder deletion not possible. Uploading remaining files in " + folder);
                        MoveFolderToCache(folder);
                    }
                    else if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                        isDeleted = true;
                    }
                    else
                    {
                        isDeleted = true;
                    }
                    LogHandler.Log("[ INFO ] " + folder + " has been deleted.");
                }
                catch (System.Exception e)
                {
                    new LogReport(e).Generate();
                    Thread.Sleep(Convert.ToInt32(Math.Pow(2, retryIncrement)) * 1000);
                    if (retryIncrement < 14)
                    {
                        retryIncrement++;
                    }
                }
            } while (!isDeleted);
        }
        private void TryDeleteUntilDone(string file)
        {
            var isDeleted = false;
            var retryIncrement = 1;
            while (!isDeleted)
            {
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                    isDeleted = true;
                }
                catch
                {
                    Trace.WriteLine($"[ WARN ] Could not delete {file},  trying again...");
                    Thread.Sleep(Convert.ToInt32(Math.Pow(2, retryIncrement)) * 1000);
                    if (retryIncrement < 14)
                    {
                        retryIncrement++;
                    }
                }
            }
        }

        private void CreateGMAFile(string cacheFile)
        {
            File.WriteAllText(cacheFile, MenuId);
        }
        private void tryDeleteUntilClosed(string path, bool isFirst = true)
        {
            var isDeleted = false;
            int retryIncrement = 1;
            while (!isDeleted)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    LogHandler.Log("[ INFO ] " + path + " has been deleted.");
                    isDeleted = true;
                }
                catch
                {
                    //failed to delete retrying
                    Trace.WriteLine($"[ INFO ] Could not delete {path}. Trying again...");
                    //Exponantial backoff
                    Thread.Sleep(Convert.ToInt32(Math.Pow(2, retryIncrement)) * 1000);
                    if (retryIncrement < 14)
                    {
                        retryIncrement++;
                    }
                }
            }
        }

        private void OnError(object sender, ErrorEventArgs e)
        {
            Message = "[ ERROR] " + e.GetException().Message;
            Trace.WriteLine(Message);
        }
        public static void AddToLog(DateTime date, string status, string filePath, string message)
        {
            try
            {
                LogHandler.Add(status, filePath + ". " + message);
            }
            catch (System.Exception e)
            {
                LogHandler.Log($"[ ERROR] Unable to add log : {e}");
            }
        }

        /// <summary>
        /// Test if the path is a directory.
        /// </summary>
        /// <param name="path">The path of the file or directory.</param>
        /// <returns></returns>
        public bool isDirectory(string path)
        {
            var attributes = File.GetAttributes(path);
            return attributes.HasFlag(FileAttributes.Directory);
        }

        private string[] GetDirectoryFiles(string path)
        {
            var filesAndDirs = Directory.GetFiles(path);
            var result = new List<string>(filesAndDirs.Length);
            for (var i = 0; i < filesAndDirs.Length; i++)
            {
                if (!hasToBeIgnored(filesAndDirs[i]))
                {
                    result.Add(filesAndDirs[i]);
                }
            }
            return result.ToArray();
        }

        private static bool hasToBeIgnored(string path)
        {
            string[] toIgnore = new string[]
            {
                "desktop.ini",
                "thumbs.db",
                Resources.App_Resources_Resources_IconFileName,
                ".crdownload",
            };
            return toIgnore.Contains(System.IO.Path.GetFileName(path));
        }
    }
}
