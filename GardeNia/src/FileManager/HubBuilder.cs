using GardeNia.Api;
using GardeNia.Logging;
using GardeNia.Schema;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Threading;

namespace GardeNia.FileManager
{
    using Registry = GardeNia.Registry;
    using File = System.IO.File;

    public class HubBuilder
    {
        public static string LastGeneratedDirectory = "";

        private int GenerationCount;
        private System.Timers.Timer _timer;

        public static string GMAPath
        {
            get
            {
                return _GMAPath;
            }
        }
        /// <summary>
        /// Hub Generation is in process
        /// </summary>
        public Semaphore GenerationLock = new Semaphore(0, 1);
        public static bool IsGenerating = false;
        public string RecycleBinPath { get; set; }
        public string HistoryPath { get; set; }
        public List<GMAFileSystemWatcher> Watchers { get; set; }
        private CacheHandler Cache { get; set; }
        private static string _GMAPath = "";

        private static readonly HubBuilder _hubBuilder = new HubBuilder();

        private HubBuilder()
        {
            InitializeHubBuilder();
            GenerationLock.Release();
        }

        //when hubbuilder singleton is destroyed; destroy the timer to stop the thread.
        ~HubBuilder()
        {
            _timer.Stop();
            _timer.Dispose();
        }

        public static HubBuilder GetHubBuilder()
        {
            return _hubBuilder;
        }

        /// <summary>
        /// Initialize Hub Builder :
        /// Set GMA Hub path.
        /// Clear Watcher array.
        /// </summary>
        public void InitializeHubBuilder()
        {
            Trace.WriteLine("[ INFO ] Beginning the build of the Hub...");
            _GMAPath = Globals.Registry.Get(Registry.RegKey.Hub_Path);
            Watchers = new List<GMAFileSystemWatcher>();
            RecycleBinPath = Path.Combine(AppData.RoamingPath, Resources.App_Watcher_RecycleBinFolder);
            HistoryPath = Path.Combine(AppData.RoamingPath, Resources.Log_Directory_Name);
            CreateIconDir(_GMAPath);
            try
            {
                Cache = CreateHiddenCacheFolder();
            }
            catch (System.Exception e)
            {
                Exception.ErrorBox.show(e, true);
            }
        }

        /// <summary>
        /// Change this user GMA Hub path.
        /// </summary>
        /// <param name="path"></param>
        public void changeHubPath(string path)
        {
            var current = GMAPath;
            if(current == path) return;
            CreateDirectory(path);
            var pathInfo = new DirectoryInfo(path);
            pathInfo.Attributes |= FileAttributes.System;
            Globals.Registry.Set(Registry.RegKey.Hub_Path, path);
            InitializeHubBuilder();
            if (current != path)
            {
                Directory.Delete(current, true);
            }
        }

        /// <summary>
        /// Generate GMA Hub :
        /// Creates directories for each sub hubs with icons.
        /// </summary>
        public void Generate()
        {
            Trace.WriteLine("[ LOCK ] Locking GenerationLock to avoid all file upload service");
            GenerationLock.WaitOne();
            GenerationCount++;
            LogHandler.Log("[ Menu ] Generating hubs...");

            Trace.WriteLine($"[ INFO ] {Thread.CurrentThread.ManagedThreadId} {Dispatcher.CurrentDispatcher.Thread.ManagedThreadId}");
            Application.Current.Dispatcher.Invoke(() =>
            {
                Trace.WriteLine($"[ INFO ] {Thread.CurrentThread.ManagedThreadId}");
            });

            // Deleting all watchers
            ClearWatchers();

            LogHandler.Log("[ Menu ] Fetching hubs...");

            // Seting global link before we fetch the rest of Hub stuff
            Hub LinkResult = Endpoints.GetHubs();
            MainHandler.HubLink = LinkResult.Link;
            LogHandler.Log("[ Menu ] Fetching user Hub link : " + MainHandler.HubLink);

            Generate(LinkResult.SubMenus);
            LogHandler.Log($"[ Menu ] Generation of {Watchers.Count} hubs ended successfuly.");

            GenerationLock.Release();
            Trace.WriteLine("[ LOCK ] Releasing GenerationLock");
            UploadAllGMAFileSystemWatcherFiles();
            TimeSpan Countdown = TimeSpan.FromMilliseconds(Int32.Parse(Resources.App_GMAFileSystemWatcher_UploadAllFile_Timer));
            _timer = new System.Timers.Timer(Countdown);
            _timer.Elapsed += UploadAllGMAFileSystemWatcherFilesPeriodically;
            _timer.AutoReset = true;
            _timer.Enabled = true;
            
        }

        public static void UploadAllGMAFileSystemWatcherFilesPeriodically(Object sender, EventArgs e)
        {
            _hubBuilder.UploadAllGMAFileSystemWatcherFiles();
        }

        private void Generate(Hub[] hubs)
        {
            //initialize global watcher for GMA root folder.
            Generate(hubs, GMAPath);
            Watchers.Add(
                new GMAFileSystemWatcher(
                    GMAPath
                    , "*"
                )
            );
        }
        /// <summary>
        /// Generate the hub at given path.
        /// </summary>
        /// <param name="path"></param>
        private void Generate(Hub[] hubs, string currentPath)
        {
            string regexDots = @"([\s.]?)*\\([\s]?)*";

            if (hubs != null)
            {
                foreach (Hub hub in hubs)
                {
                    try
                    {
                        currentPath = Regex.Replace(currentPath, regexDots, @"\").Trim();
                        string hubLabel = Regex.Replace(hub.Label, @"[/\\|:<>?*\x00-\x1f]", string.Empty);
                        hubLabel = Regex.Replace(hubLabel, @"^[\s]*", string.Empty);
                        hubLabel = Regex.Replace(hubLabel, @"[\s.]*$", string.Empty);
                        string hubPath = Path.Combine(currentPath, hubLabel);

                        if (hub.Pictogram != null)
                        {
                            CreateIconDir(hubPath, hub.Pictogram.Content64Encoded);
                        }
                        else
                        {
                            CreateDirectory(hubPath);
                        }
                        Trace.WriteLine("[ INFO ] Directory " + hubPath + " has been created.");
                        Generate(hub.SubMenus, hubPath); //Recursivity, we generate all SubMenus

                        //Watcher = folder you are watching, if detecting changes they will be use as "print" for my API
                        Watchers.Add(
                            new GMAFileSystemWatcher(
                                hubPath
                                , hub.MenuId
                                , hub.SubMenus is null //prevent adding files to menu that has subemnus.
                            )
                        );
                    }
                    catch
                    {
                        LogHandler.Log($"[ ERRO ] Error while trying to create hub '{hub.Label}'. This hub and it's sub content has been ignored.");
                    }
                }
            }
        }

        public void MoveDirectoryToRecycleBin(string path)
        {
            if (path == Path.Combine(GMAPath, Resources.App_Hub_Folder_Cache_Folder))
            {
                return;
            }
            LogHandler.Log("[ INFO ] Recycling " + path);

            var filesInPath = Directory.GetFiles(path);
            var dirInPath = Directory.GetDirectories(path);

            var recyclePath = this.RecycleBinPath + HubBuilder.GetSubPathAfterGMAPath(path);

            //avoid creating empty folder 
            if (filesInPath.Length > 0 || dirInPath.Length > 0)
            {
                if (!Directory.Exists(recyclePath))
                {
                    CreateDirectory(recyclePath);
                }
            }

            foreach (var dir in dirInPath)
            {
                this.MoveDirectoryToRecycleBin(dir);
            }

            foreach (var file in filesInPath)
            {
                this.MoveFileToRecycleBin(file);
            }
        }

        public void MoveFileToRecycleBin(string path)
        {
            var subPath = HubBuilder.GetSubPathAfterGMAPath(path);
            var destination = this.RecycleBinPath + GetNextSubPathToRecycleBin(subPath);
            LogHandler.Log("Moving file to " + destination);
            File.Move(path, destination);
        }

        public string GetNextSubPathToRecycleBin(string subPath)
        {
            var recyclePath = this.RecycleBinPath + subPath;

            var fileName = Path.GetFileNameWithoutExtension(subPath);
            var extension = Path.GetExtension(subPath);
            var directory = Path.GetDirectoryName(subPath);
            var duplicatedRegex = new Regex(@"(^.*)( \([0-9]*\))$");

            var matches = duplicatedRegex.Match(fileName);

            if (File.Exists(recyclePath))
            {
                if (matches.Success)
                {
                    //matches is a group find in a string; ex: ("filename","(1)")
                    var last = int.Parse(matches.Groups[2].Value.Replace('(', ' ').Replace(')', ' ').Trim());
                    var replacement = Path.Combine(directory, $"{matches.Groups[1].Value} ({++last}){extension}");
                    return this.GetNextSubPathToRecycleBin(replacement);
                }

                var replacement2 = Path.Combine(directory, fileName + " (1)" + extension);
                return this.GetNextSubPathToRecycleBin(replacement2);
            }
            return subPath;
        }

        public static string GetSubPathAfterGMAPath(string path)
        {
            if(path.StartsWith(GMAPath))
            {
                return path.Substring(GMAPath.Length);
            }
            return path;
        }
        /// <summary>
        /// Create and edit desktop ini to spec
        /// </summary>
        /// <param name="path"></param>
        private void GenerateDesktopIni(string path)
        {
            string desktopPath = Path.Combine(path, "desktop.ini");
            if (File.Exists(desktopPath))
            {
                File.Delete(desktopPath);
            }
            string[] desktopTabLine = new string[]
            {
                "[.ShellClassInfo]",
                "IconResource=" + Path.Combine(AppData.ResourcesPath, Resources.App_Resources_Resources_IconFileName) + ",0", //+",0" if it is .ico file
                "IconFile=" + Path.Combine(AppData.ResourcesPath, Resources.App_Resources_Resources_IconFileName),
                "[ViewState]",
                "Mode=",
                "Vid=",
                "FolderType=Generic"
            };
            File.WriteAllLines(desktopPath, desktopTabLine);
            File.SetAttributes(desktopPath, File.GetAttributes(desktopPath) | FileAttributes.Hidden | FileAttributes.System);
        }

        //Create a "desktop.ini" file to change icon of the directory
        private void GenerateDesktopIni(string path, string base64Encode)
        {
            string desktopPath = Path.Combine(path, "desktop.ini");
            string iconPath = Tools.RemoveDiacritics(AppData.ResourcesPath + GetSubPathAfterGMAPath(path));
            string iconFilePath = Tools.RemoveDiacritics(Path.Combine(iconPath, Resources.App_Resources_Resources_IconFileName));
            if (File.Exists(desktopPath))
            {
                File.Delete(desktopPath);
            }
            SaveBase64ToIco(base64Encode, iconPath); //Resources path isn't the destination of the ico file, we will add a folder tree of MenuId
            string[] desktopTabLine = new string[]
            {
                "[.ShellClassInfo]",
                "IconResource=" + iconFilePath + ",0", //+",0" if it is .ico file
                "IconFile=" + iconFilePath,
                "[ViewState]",
                "Mode=",
                "Vid=",
                "FolderType=Generic"
            };
            File.WriteAllLines(desktopPath, desktopTabLine);
            File.SetAttributes(desktopPath, File.GetAttributes(desktopPath) | FileAttributes.Hidden | FileAttributes.System);
        }

        private void SaveBase64ToIco(string base64Encode, string path)
        {
            byte[] iconBytes = Convert.FromBase64String(base64Encode);
            if (!Directory.Exists(path))
            {
                CreateDirectory(path);
            }
            //resize the icon
            using (var ms = new MemoryStream(iconBytes))
            {
                using (Bitmap bmp = new Bitmap(ms))
                {
                    int width = int.Parse(Resources.App_Hub_Folder_Icon_Size);
                    int height = int.Parse(Resources.App_Hub_Folder_Icon_Size);
                    Bitmap newBitmap = new Bitmap(bmp, width, height);
                    using (var fs = File.OpenWrite(Path.Combine(path, Resources.App_Resources_Resources_IconFileName)))
                    {
                        System.Drawing.Icon.FromHandle(newBitmap.GetHicon()).Save(fs);
                    }
                }
            }
        }

        //Create an icon directory for the file icon.ico
        private void CreateIconDir(string path, string base64Encode = null)
        {
            try
            {
                CreateDirectory(path);
                var pathInfo = new DirectoryInfo(path);
                pathInfo.Attributes |= FileAttributes.System;
                if (base64Encode == null)
                {
                    GenerateDesktopIni(path);
                }
                else
                {
                    GenerateDesktopIni(path, base64Encode);
                }
            }
            catch
            {
                LogHandler.Log("[ WARN ] Failed to Create Icon directory " + path);
            }
        }

        //Create a cache folder hidden
        private CacheHandler CreateHiddenCacheFolder()
        {
            string folderCacheName = Resources.App_Hub_Folder_Cache_Folder;
            string folderCachePath = Path.Combine(AppData.RoamingPath, folderCacheName);
            if (!Directory.Exists(folderCachePath))
            {
                CreateDirectory(folderCachePath).Attributes = FileAttributes.Hidden | FileAttributes.Directory;
            }
            return new CacheHandler(folderCachePath);
        }

        public string GetCachePath()
        {
            return Cache.CachePath;
        }
        /// <summary>
        /// Used to ping a new file pass in cache to Api.Uploader via Cache.Ping
        /// </summary>
        /// <param name="file"></param>
        public void PingCache(string file)
        {
            Cache.Ping(file);
        }
        public void ClearCache()
        {
            Cache.clear();
        }

        /// <summary>
        /// Create Directory with trace.
        /// </summary>
        /// <param name="dir">Relative path of the directory.</param>
        /// <returns></returns>
        private DirectoryInfo CreateDirectory(string dir)
        {
            Trace.WriteLine("[ INFO ] Creating directory " + dir);
            return Directory.CreateDirectory(dir);
        }
        public bool IsGMAFileSystemWatcher(string path)
        {
            foreach (GMAFileSystemWatcher watcher in Watchers)
            {
                if (watcher.Path == path)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tell gma watchers lvl == 0 (every watchers notified has been watched) to stop watching files.
        /// Clear Watchers
        /// </summary>
        public void ClearWatchers()
        {
            foreach (GMAFileSystemWatcher watcher in Watchers)
            {
                watcher.IsDeleted = true;
            };
            Watchers.Clear();
        }

        public void UploadAllGMAFileSystemWatcherFiles()
        {
            LogHandler.Log("[ Menu ] Upload every remaining file in FileSystemWatchers directories");
            foreach (GMAFileSystemWatcher watcher in Watchers)
            {
                watcher.UploadAllInPath();
            }
        }
    }
}
