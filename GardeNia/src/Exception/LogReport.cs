/*
 * Writes a diagnostic report to the application log. It starts with exception details when one was
 * given, otherwise a basic header. File trees of the GMA hub folder and the roaming and local
 * app-data folders follow. The tree builder recurses through directories and turns read errors
 * into lines of text instead of throwing.
 */
using GardeNia;
using GardeNia.Api;
using GardeNia.FileManager;
using GardeNia.Logging;

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace GardeNia.Exception
{
    public class LogReport
    {
        System.Exception Ex { get; set; }
        
        public LogReport(System.Exception ex)
        {
            Ex = ex;
        }

        public LogReport()
        {
            Ex = null;
        }

        public void Generate()
        {
            // The parameterless constructor leaves Ex null, which selects the basic header.
            if (Ex != null)
            {
                LogHandler.Log($"[ ERROR] An error occured in {Globals.Args.AppName}:\n" +
                               $"#============================================================\n" +
                               $"#                         Report                            #\n" +
                               $"#============================================================\n" +
                               $"# - Source :\n" +
                               $"#    {Ex.Source}\n" +
                               $"#\n" +
                               $"# - Message :\n" +
                               $"#    {Ex.Message}\n" +
                               $"#\n" +
                               $"# - StackTrace :\n" +
                               $"#    {Ex.StackTrace}\n" +
                               $"#\n" +
                               $"# - Inner Exception:\n" +
                               $"#    {Ex.InnerException}\n" +
                               $"#\n");
            } else
            {
                LogHandler.Log($"\n" +
                               $"#============================================================\n" +
                               $"#                     Basic Report                          #\n" +
                               $"#============================================================\n");

            }


            LogHandler.Log($"\n" +
                           $"#============================================================\n" +
                           $"#                         Files                             #\n" +
                           $"#============================================================\n" +
                           $"# - GMA Folder : {GetArborescenceGMAPath()}#\n" +
                           $"# - Roaming Folder: {GetArborescenceAppDataRoaming()}#\n" +
                           $"# - Local Folder: {GetArborescenceAppDataLocal()}#\n");

            // Each tree is built again and logged on its own, so it appears a second time after
            // the Files section.
            LogHandler.Log(GetArborescenceGMAPath());
            LogHandler.Log(GetArborescenceAppDataRoaming());
            LogHandler.Log(GetArborescenceAppDataLocal());

            Trace.WriteLine(ErrorBox.Debug);
        }

        /// <summary>
        /// Lists one line per file with size, last write time and name, then recurses into
        /// subfolders with "  |  " added to the indent. A folder C:\A holding B prints "- C:\A" and
        /// then "  |  - C:\A\B".
        /// </summary>
        public static string getArborescenceOfFolder(string path, string indent="")
        {
            string text = $"{indent}- {path}\n";
            try
            {
                foreach (var item in Directory.GetFiles(path))
                {
                    var fi = new FileInfo(item);
                    text += $"{indent}  + {fi.Length} | {fi.LastWriteTime} | {fi.Name}\n";
                }
                foreach (var item in Directory.GetDirectories(path))
                {
                    text += getArborescenceOfFolder(item, indent+"  |  ");
                }
            }
            catch
            {
                // A missing or unreadable folder keeps the lines already built and adds an error
                // line. Because each level has its own try, a failing subfolder does not stop its
                // siblings.
                text += $"{indent}  [ ERROR] Could not read {path}\n";
            }
            return text;
        }

        public static string GetArborescenceGMAPath()
        {
            return getArborescenceOfFolder(HubBuilder.GMAPath);
        }
        public static string GetArborescenceAppDataRoaming()
        {
            return getArborescenceOfFolder(AppData.RoamingPath);
        }
        public static string GetArborescenceAppDataLocal()
        {
            return getArborescenceOfFolder(AppData.LocalPath);
        }

        /// <summary>
        /// Returns name, full path, creation time, size, read-only flag and attributes, or a single
        /// error line without a newline if any of them cannot be read.
        /// </summary>
        public static string GetAllFileInfo(string path) { try
            {
                string text = $"- {path}\n";
                var fi = new FileInfo(path);
                text += $"    |- Name : {fi.Name}\n";
                text += $"    |- FullName : {fi.FullName}\n";
                text += $"    |- Creation Time: {fi.CreationTime.ToString()}\n";
                text += $"    |- Size: {fi.Length}\n";
                text += $"    |- Read Only: {fi.IsReadOnly}\n";
                text += $"    |- Attributes : {File.GetAttributes(path)}\n";

                return text;
            } catch
            {
                return $"[ ERROR] Could not get info for {path}";
            }

        }
    }
}
