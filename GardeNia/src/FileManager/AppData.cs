using GardeNia.Properties;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using static GardeNia.Logging.LogHandler;

namespace GardeNia.FileManager
{
    public class AppData
    {
        public static string RoamingPath { get; set; }
        public static string LocalPath { get; set; }
        public static string ResourcesPath { get; set; }

        public static void PreInit()
        {
            Trace.WriteLine("######################PRE INIT");

            RoamingPath = Path.Combine(
                Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData),
             Resources.App_Vendor,
             Globals.Args.AppName);

            Trace.WriteLine("                     # EPFKZEPFKZEPFEZKFZEFPEZKF");
            Trace.WriteLine(RoamingPath);


            LocalPath = Path.Combine(
                Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData),
             Resources.App_Vendor,
             Globals.Args.AppName);

            ResourcesPath = Path.Combine(LocalPath, Resources.App_Resources_Resources_Folder);

            System.IO.Directory.CreateDirectory(RoamingPath);
            System.IO.Directory.CreateDirectory(LocalPath);
            System.IO.Directory.CreateDirectory(ResourcesPath);


        }
        public static void Init()
        {
            Log("[ INIT ] Initializing Appdata folders...");
            GenerateResourcesFolder();
            Log("[ INIT ] Initializing Appdata done!");
        }


        private static void GenerateResourcesFolder()
        {
            if (!System.IO.Directory.Exists(ResourcesPath))
            {
                System.IO.Directory.CreateDirectory(ResourcesPath);
            }
            string iconPath = System.IO.Path.Combine(ResourcesPath, Resources.App_Resources_Resources_IconFileName);

            using (var iconStream = File.Create(iconPath))
                Globals.Args.FolderIcon.Save(iconStream);

            #region Web page files
            AddFileToResource(Resources.App_Resources_Resources_Welcome_File_Name, Globals.Args.WelcomeHtml);
            AddFileToResource(Resources.App_Resources_Resources_History_File_Name, Resources.File_Html_History);
            AddFileToResource(Resources.App_Resources_Resources_Blank_File_Name, Resources.File_Html_Blank);
            AddFileToResource(Resources.App_Resources_Resources_About_File_Name, Resources.File_Html_About);
            AddFileToResource(Resources.App_Resource_Settings_File_Name, Resources.File_Html_Settings);
            #endregion

            #region Css Files
            AddFileToResource("bootstrap.css", Resources.File_CSS_Bootstrap);
            AddFileToResource("style.css", Resources.File_CSS_Style);
            #endregion

            #region Image files
            Directory.CreateDirectory(Path.Combine(ResourcesPath, "assets"));
            AddFileToResource(@"assets\check.png", Resources.Img_PNG_Check);
            AddFileToResource(@"assets\folder.png", Resources.Img_PNG_Folder);
            AddFileToResource(@"assets\settings.png", Resources.Img_PNG_Settings);
            AddFileToResource(@"assets\hub.png", Resources.Img_PNG_Hub);
            AddFileToResource(@"assets\big-logo.png", Resources.Img_Big_Logo);
            AddFileToResource(@"assets\info.png", Resources.Img_PNG_Info);
            AddFileToResource(@"assets\warning.png", Resources.Img_PNG_Warning);
            #endregion
        }

        private static void AddFileToResource(string fileName, string fileContent)
        {
            var path = Path.Combine(ResourcesPath, fileName);
            DeleteFile(path);
            File.WriteAllText(path, fileContent);
        }
        private static void AddFileToResource(string fileName, byte[] fileContent)
        {
            var path = Path.Combine(ResourcesPath, fileName);
            DeleteFile(path);
            File.WriteAllBytes(path, fileContent);
        }

        private static void AddFileToResource(string fileName, Bitmap fileContent)
        {
            var path = Path.Combine(ResourcesPath, fileName);
            DeleteFile(path);
            var fs = File.Create(path);
            fileContent.Save(fs, ImageFormat.Png);
            fs.Close();
        }

        private static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }

}
