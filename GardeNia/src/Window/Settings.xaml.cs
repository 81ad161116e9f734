/*
 * Settings page shown inside the main window, letting the user synchronize the hub, reconnect,
 * toggle start with Windows and move the hub folder. Each handler forwards straight to the shared
 * Globals objects or MainHandler, and OnLoad fills the folder field when the page loads.
 */
using System.Windows;
using System.Windows.Controls;
using GardeNia.FileManager;
using GardeNia.Logging;
using GardeNia.Window.Templates;
using System.IO;
using GardeNia.Registry;

namespace GardeNia.Window;

public partial class Settings : UserControl, IVue
{
    public Settings()
    {
        InitializeComponent();
        SynchronizationButton.Click = OnClickSynchronizeButton;
        DisconnectionButton.Click = OnClickDisconnectButton;
        AutoStartCheckBox.Checked = OnAutostartCheckboxChecked;
        AutoStartCheckBox.Unchecked = OnAutostartCheckboxUnchecked;
        DirectoryInputBlock.ClickButton = OnClickFolderButton;
    }

    private void CloseButtonClick(object sender, RoutedEventArgs e)
    {
        // Only clears the flag; nothing here closes or hides the control.
        MainHandler.IsSettingWindowOpen = false;
    }


    private void OnClickFolderButton(object sender, RoutedEventArgs e)
    {
        var dlg = new System.Windows.Forms.FolderBrowserDialog();
        var res = dlg.ShowDialog();

        if (res != System.Windows.Forms.DialogResult.OK) return;
        // The app name is appended to the chosen folder, so C:\Data with AppName X gives
        // C:\Data\X; a cancelled dialog changes nothing.
        string rPath = Path.Combine(dlg.SelectedPath, Globals.Args.AppName);
        LogHandler.Log("[ Sett ] GMA Hub folder changed to : " + rPath);
        Globals.HubBuilder.changeHubPath(rPath);

        DirectoryInputBlock.SetPath(rPath);
    }

    private void OnClickDisconnectButton(object sender, RoutedEventArgs e)
    {
        MainHandler.Client.Disconnect();
        // After signing out, Connect starts a new sign-in through MainHandler.GetConnection(true).
        Globals.NotifyIcon.Connect();
    }

    private void OnClickSynchronizeButton(object sender, RoutedEventArgs e)
    {
        Globals.HubBuilder.Generate();
        Globals.NotifyIcon.ShowNotification(GardeNia.Resources.Msg_Notify_Icon_Notification_Synchronization_Success_Title, GardeNia.Resources.Msg_Notify_Icon_Notification_Synchronization_Success_Text);
    }

    private void OnAutostartCheckboxChecked(object sender, RoutedEventArgs e)
    {
        // Autostart is stored as the strings true and false.
        Globals.Registry.Set(RegKey.Autostart, "true");
    }

    private void OnAutostartCheckboxUnchecked(object sender, RoutedEventArgs e)
    {
        Globals.Registry.Set(RegKey.Autostart, "false");
    }
    
    public EVue GetEVue()
    {
        return EVue.Settings;
    }

    public async void OnLoad(object sender, RoutedEventArgs e)
    {
        try
        {
            // Reading HubBuilder.GMAPath or setting it can throw until the path is available; any
            // exception leads to a 100 ms wait that leaves the UI thread free, and another try,
            // repeating until it succeeds.
            DirectoryInputBlock.SetPath(HubBuilder.GMAPath);
        }
        catch {
            LogHandler.Log("[ SETT ] Waiting to get GMA Hub folder...");
            await Task.Delay(100);
            OnLoad(sender, e);
        }
    }
}
