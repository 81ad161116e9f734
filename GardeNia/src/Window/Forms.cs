/*
 * Opens a folder picker on the UI thread through Dispatcher.Invoke and returns the chosen folder
 * joined with the app name. It returns null when the dialog is cancelled. If the result lies under
 * the current HubBuilder.GMAPath, it shows a notification and returns the current path unchanged.
 */
using GardeNia.FileManager;
using GardeNia.Logging;
using System;
using System.Windows;
using WinForms = System.Windows.Forms;

namespace GardeNia.Window {
    public class Forms : UIElement {

        public string ChangeHubPath() {
            return Dispatcher.Invoke(() => {
                WinForms.FolderBrowserDialog dialog = new WinForms.FolderBrowserDialog();
                if (dialog.ShowDialog() == WinForms.DialogResult.OK) {
                    string newPath = System.IO.Path.Combine(dialog.SelectedPath,Globals.Args.AppName);

                    // This is a plain string prefix test, so any folder inside the current hub is
                    // rejected.
                    if (newPath.StartsWith(HubBuilder.GMAPath)) {
                        System.Diagnostics.Trace.WriteLine($"[ WARN ] GMA Hub folder chosen is part of the actual GMA Hub. Action cancelled.");
                        Globals.NotifyIcon.ShowNotification(Resources.Msg_Error_Generic_Title, Resources.Msg_Error_Change_Hub_Path_To_Folder_Inside_Of_It);
                        return HubBuilder.GMAPath;
                    }

                    LogHandler.Log("[ Sett ] GMA Hub folder changed to : " + newPath);
                    return newPath;
                }
                return null;
            });
        }
    }
} 
