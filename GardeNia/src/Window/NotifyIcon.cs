/*
 * Owns the Windows Forms tray icon and its context menu, and opens the main browser window from
 * them. The constructor builds the icon in the disconnected state, attaches the click handler and
 * then creates Main; switchConnectionButton rebuilds the whole menu each time the status changes,
 * and ChangeMessageAndIcon updates the tooltip and icon. The menu's hidden section, present while
 * MainHandler.IsEasterEggOpen is set, lets the user pick an authority, edit a custom authority URL
 * and client id, toggle the debug registry value and show or hide Main. Work that touches the UI
 * goes through the Dispatcher this class gets by deriving from UIElement.
 */
using GardeNia.FileManager;
using GardeNia.Registry;
using System.Diagnostics;
using System.Windows.Forms;
using GardeNia.Logging;

namespace GardeNia.Window;

public class NotifyIcon : System.Windows.UIElement
{
    private static NotifyIcon _instance;
    private System.Windows.Forms.NotifyIcon _ni;
    /// <summary>
    /// Set once Main has been shown; on that same ShowMain call it decides between returning to the
    /// Welcome page when connected and clearing itself otherwise.
    /// </summary>
    private bool isReconnecting;

    private System.Windows.Forms.NotifyIcon Ni { get; set; }
    public Main Main { get; set; }
    /// <summary>
    /// True until Main is shown the first time; dev tools open only on that first show and only
    /// when Globals.Debug is set.
    /// </summary>
    private bool FirstShowMain = true;
    
    public static NotifyIcon Instance()
    {
        return _instance;
    }

    public NotifyIcon()
    {
        _instance = this;
        _ = Resources.ResourceManager;

        _ni = new System.Windows.Forms.NotifyIcon();
        _ni.Icon = Globals.Args.DisconnectedIcon;
        _ni.Text = Resources.UI_Notify_Icon_Text_Disconnected;
        _ni.Visible = true;

        // Runs before Main is assigned, which works because the Disconnected path never touches
        // Main; the Connected path calls Main.HideBrowser, so Main must exist before any Connected
        // call.
        this.switchConnectionButton(Status.Disconnected, MainHandler.IsEasterEggOpen);

        _ni.MouseClick += OnClick;

        LogHandler.Log("[ INIT ] NotifyIcon loaded.");

        this.Main = new Main(); 
    }

    private void OnActionChangeClientId(object sender, EventArgs e)
    {
        var textbox = sender as ToolStripTextBox;
        // The as cast gives null for a sender that isn't a ToolStripTextBox, and the stored value
        // then becomes the empty string.
        string newId = textbox == default ? "" : textbox.Text;
        this.ChangeOtherClientId(newId);
    }

    private void OnActionChangeAuthority(object sender, EventArgs e)
    {
        var textbox = sender as ToolStripTextBox;
        string newUrl = textbox == default ? "" : textbox.Text;
        this.ChangeOtherAuthority(newUrl);
    }

    public void ShowMain()
    {
        Trace.WriteLine("[ INFO ] Trying to show Main...");
        Trace.WriteLine($"[ INFO ] Main Ininitialized : {MainHandler.IsInitialized}");
        Trace.WriteLine($"[ INFO ] Main locked by disconnected state ? {MainHandler.Status != Status.Connected}");

        // When Main is ready it is shown and brought to the front, and isReconnecting is always
        // left true, so the unreachable-host branch below is only reached when Main is not
        // initialized.
        if (MainHandler.IsInitialized)
        {
            Main.Show();
            Main.Activate();
            Main.ShowBrowserSmall();

            if (FirstShowMain && Globals.Debug)
            {
                // A failure to open dev tools is logged and does not stop Main from showing.
                try
                {
                    Main.openDevTools();
                }
                catch (System.Exception ex)
                {
                    LogHandler.Log("[ ERROR] DevTool failed to open : " + ex.Message);
                }
            }

            isReconnecting = true;
            FirstShowMain = false;
        }
        // Example: Main initialized and status Disconnected, so the flag set above is cleared at
        // once by the middle branch; Main not initialized, flag false and status UnreachableHost
        // gives the unreachable-host balloon instead.
        if (isReconnecting && MainHandler.Status == Status.Connected)
        {
            Dispatcher.Invoke(() =>
            {
                Main.ShowBrowserSmall();
                Main.SwitchVue(EVue.Welcome);
            });
        }
        else if (isReconnecting)
        {
            isReconnecting = false;
        }
        else if (MainHandler.Status == Status.UnreachableHost)
        {
            ShowNotification(Resources.Msg_Notify_Icon_Unreachable_Host_Title, Resources.Msg_Notify_Icon_Unreachable_Host);
        }
    }

    public void HideMain()
    {
        Main.Hide();
    }

    private void OnClick(object sender, MouseEventArgs e)
    {
        // The tray icon's own click uses this overload and reacts only to the left button, leaving
        // the right button to the context menu.
        if (e.Button == MouseButtons.Left) ShowMain();
    }

    /// <summary>
    /// Overload with plain EventArgs so it fits the menu's Settings button, which opens Main on any
    /// click.
    /// </summary>
    private void OnClick(object sender, EventArgs e)
    {
        ShowMain();
    }

    public void Connect()
    {
        // The navigation bar's Connection item and the Settings page's disconnect button both
        // start sign-in through this method.
        MainHandler.GetConnection(true);
    }

    private void OnClickConnect(object sender, EventArgs e)
    {
        Connect();
    }

    private void OnClickExit(object sender, EventArgs e)
    {
        _ni.Visible = false;
        // The icon is hidden first so it leaves the tray before Environment.Exit ends the process
        // with code 0.
        Environment.Exit(0);
    }

    private void OnClickRefresh(object sender, EventArgs e)
    {
        // Task.Run keeps the refresh off the UI thread that raised the menu click.
        Task.Run(() => MainHandler.Client.GetRefresh());
    }

    private void OnClickDisconnect(object sender, EventArgs e)
    {
        Disconnect();
    }

    public void Disconnect()
    {
        // The client is disconnected first, then Main is shown and set to the Welcome page, all on
        // the UI thread.
        Dispatcher.Invoke(() =>
        {
            MainHandler.Client.Disconnect();
            ShowMain();
            Main.SwitchVue(EVue.Welcome);
        });
    }

    private void OnClickSynchronize(object sender, EventArgs e)
    {
        Globals.HubBuilder.Generate();
        // The success balloon is shown once Generate returns.
        Globals.NotifyIcon.ShowNotification(Resources.Msg_Notify_Icon_Notification_Synchronization_Success_Title, Resources.Msg_Notify_Icon_Notification_Synchronization_Success_Text);
    }

    public void OnClickOpenGMAHubFolder(object sender, EventArgs e)
    {
        // The path is read from the registry under RegKey.Hub_Path on every click and passed to
        // explorer.exe as its argument.
        string hubPath = Globals.Registry.Get(RegKey.Hub_Path);
        System.Diagnostics.Process.Start("explorer.exe", hubPath);
    }

    public void ChangeMessageAndIcon(string s, System.Drawing.Icon? icon = null)
    {
        Dispatcher.Invoke(() =>
        {
            _ni.Text = s;
            // A null icon changes only the tooltip text; the tray area is refreshed only when the
            // icon is swapped.
            if (icon != null)
            {
                _ni.Icon = icon;
                SystemTray.RefreshTrayArea();
            }
        });
    }

    public void ShowNotification(string title, string message)
    {
        _ni.BalloonTipTitle = title;
        _ni.BalloonTipText = message;
        // The timeout comes from a resource string, so Int32.Parse throws if it is not an integer;
        // ShowBalloonTip takes it in milliseconds.
        _ni.ShowBalloonTip(Int32.Parse(Resources.App_Notification_Timeout));
    }

    public void ShowNotification(Status status)
    {
        // Only the two connection results show a balloon; any other status is ignored.
        switch (status)
        {
            case Status.ConnectionSuccess: ShowNotification(Resources.Msg_Notify_Icon_Notification_Connection_Success_Title, Resources.Msg_Notify_Icon_Notification_Connection_Success_Message); break;
            case Status.ConnectionFailed: ShowNotification(Resources.Msg_Notify_Icon_Notification_Connection_Failed_Title, Resources.Msg_Notify_Icon_Notification_Connection_Failed_Message); break;
        }
    }

    public void switchConnectionButton(Status s, bool showEasterEgg = false)
    {
        LogHandler.Log($"[ INFO ] Notify Icon is switching connection to {s} (EG : {showEasterEgg}).");
        // A fresh ContextMenuStrip replaces the previous one on every call, so items never pile up
        // and the menu always mirrors the status passed in.
        _ni.ContextMenuStrip = new ContextMenuStrip();

        if (MainHandler.IsEasterEggOpen)
        {
            _ni.ContextMenuStrip.Items.Add(this.CreateEasterEggMenu());

            if (MainHandler.Authority == EAuthority.Other)
            {
                // Disabled buttons serve as captions above the two editable boxes.
                ToolStripButton textboxauthority = new ToolStripButton("Authority");
                textboxauthority.Enabled = false;
                ToolStripButton textboxid = new ToolStripButton("Client Id");
                textboxid.Enabled = false;
                ToolStripTextBox authority = new ToolStripTextBox(MainHandler.AuthorityUrl);
                ToolStripTextBox id = new ToolStripTextBox(MainHandler.ClientId);
                // The authority box's text is stored in OtherAuthority and the id box's text in
                // OtherClientId, each when its box loses focus.
                authority.LostFocus += this.OnActionChangeAuthority;
                id.LostFocus += this.OnActionChangeClientId;
                authority.Text = MainHandler.AuthorityUrl;
                id.Text = MainHandler.ClientId;

                _ni.ContextMenuStrip.Items.Add(textboxauthority);
                _ni.ContextMenuStrip.Items.Add(authority);
                _ni.ContextMenuStrip.Items.Add(textboxid);
                _ni.ContextMenuStrip.Items.Add(id);
            }

            // The label shows the current Globals.Debug value; the click stores its opposite in
            // the registry.
            _ni.ContextMenuStrip.Items.Add($"Changer debug : {Globals.Debug}", null, (object? sender, EventArgs e) =>
            {
                this.SwitchEasterEggDebugRegistry();
            });

            _ni.ContextMenuStrip.Items.Add("hide", null, (object? sender, EventArgs e) =>
            {
                this.Main.HideTransition(false);
            });

            _ni.ContextMenuStrip.Items.Add("show", null, (object? sender, EventArgs e) =>
            {
                this.Main.ShowTransition();
            });

            _ni.ContextMenuStrip.Items.Add("Fermer menu secret", null, (object? sender, EventArgs e) =>
            {
                MainHandler.RemoveEasterEgg();
            });
        }


        // The status decides whether the first regular item disconnects or connects.
        if (s == Status.Connected) _ni.ContextMenuStrip.Items.Add(Resources.UI_Notify_Icon_Menu_Disconnection, null, OnClickDisconnect);
        else _ni.ContextMenuStrip.Items.Add(Resources.UI_Notify_Icon_Menu_Connection, null, OnClickConnect);

        var synchronize = new ToolStripButton(string.Format(Resources.UI_Notify_Icon_Menu_Synchronize, Globals.Args.AppName), null, OnClickSynchronize);
        var settings = new ToolStripButton(Resources.UI_Notify_Icon_Menu_Settings, null, OnClick);

        // Only Disconnected greys out synchronize and settings; UnreachableHost or
        // ConnectionFailed, for example, leaves both enabled.
        if (s == Status.Disconnected)
        {
            synchronize.Enabled = false;
            settings.Enabled = false;
        }

        _ni.ContextMenuStrip.Items.Add(synchronize);
        _ni.ContextMenuStrip.Items.Add(settings);
        _ni.ContextMenuStrip.Items.Add(string.Format(Resources.UI_Notify_Icon_Menu_GMAHubFolder, Globals.Args.AppName), null, OnClickOpenGMAHubFolder);
        
        _ni.ContextMenuStrip.Items.Add(Resources.UI_Notify_Icon_Menu_Exit, null, OnClickExit);


        // A connected status hides the browser in Main and switches to the connected tooltip;
        // every other status uses the disconnected text.
        if (s == Status.Connected)
        {
            Main.HideBrowser();
            _ni.Text = Resources.UI_Notify_Icon_Text_Connected;
        }
        else _ni.Text = Resources.UI_Notify_Icon_Text_Disconnected;

        return;
    }

    /// <summary>
    /// Builds a submenu with one button for each authority except the current one, each calling
    /// MainHandler.ChangeAuthority with true; with Demo current, for example, it lists Production,
    /// Recette, Sandbox and Other.
    /// </summary>
    public ToolStripItem CreateEasterEggMenu()
    {
        ToolStripMenuItem topBar = new ToolStripMenuItem();

        EAuthority currentAuthority = MainHandler.Authority;
        List<ToolStripItem> items = new();

        if (currentAuthority != EAuthority.Production)
        {
            ToolStripButton prod = new ToolStripButton(Resources.UI_EasterEgg_Text_Production);
            prod.Click += (object? sender, EventArgs e) => { MainHandler.ChangeAuthority(EAuthority.Production, true); };
            items.Add(prod);
        }

        if (currentAuthority != EAuthority.Demo)
        {
            ToolStripButton demo = new ToolStripButton(Resources.UI_EasterEgg_Text_Demo);
            demo.Click += (object? sender, EventArgs e) => { MainHandler.ChangeAuthority(EAuthority.Demo, true); };
            items.Add(demo);
        }

        if (currentAuthority != EAuthority.Recette)
        {
            ToolStripButton recette = new ToolStripButton(Resources.UI_EasterEgg_Text_Recette);
            recette.Click += (object? sender, EventArgs e) => { MainHandler.ChangeAuthority(EAuthority.Recette, true); };
            items.Add(recette);
        }

        if (currentAuthority != EAuthority.Sandbox)
        {
            ToolStripButton sandbox = new ToolStripButton(Resources.UI_EasterEgg_Text_Sandbox);
            sandbox.Click += (object? sender, EventArgs e) => { MainHandler.ChangeAuthority(EAuthority.Sandbox, true); };
            items.Add(sandbox);
        }

        if (currentAuthority != EAuthority.Other)
        {
            ToolStripButton other = new ToolStripButton(Resources.UI_EasterEgg_Text_Other);
            other.Click += (object? sender, EventArgs e) => { MainHandler.ChangeAuthority(EAuthority.Other, true); };
            items.Add(other);
        }

        topBar.DropDownItems.AddRange(items.ToArray());
        topBar.Text = Resources.UI_Notify_Icon_Menu_Easter_Egg;

        return topBar;
    }

    /// <summary>
    /// Writes the negation of the running Globals.Debug value under the resource-named registry
    /// value without changing Globals.Debug itself; the balloon title gets that new value appended
    /// as True or False.
    /// </summary>
    public void SwitchEasterEggDebugRegistry()
    {
        Microsoft.Win32.RegistryKey? key = Globals.Registry.EnsureKeyExists(Globals.Registry.RegPath);
        object toStore = key.GetValue(Resources.EasterEgg_Debug_Registry_Name);

        if (toStore == null)
        {
            toStore = Globals.Debug;
        }

        key.SetValue(Resources.EasterEgg_Debug_Registry_Name, !Globals.Debug);
        ShowNotification(Resources.Msg_Notify_Icon_Debug_Mode_Title + !Globals.Debug, Resources.Msg_Notify_Icon_Debug_Mode);
    }

    /// <summary>
    /// These setters only store the value in MainHandler; they run when the hidden menu's text
    /// boxes lose focus.
    /// </summary>
    public void ChangeOtherAuthority(string authority)
    {
        MainHandler.OtherAuthority = authority;
    }

    public void ChangeOtherClientId(string clientId)
    {
        MainHandler.OtherClientId = clientId;
    }
}
