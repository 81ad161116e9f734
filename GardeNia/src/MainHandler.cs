/*
 * Holds the application's connection state in static members and drives sign-in, authority
 * selection and the connection status shown by the tray icon and main window. Init prepares the
 * registry, picks the authority, loads app data and SQL, and creates the connection client.
 * GetConnection runs an OpenID Connect login on a background task and stores the tokens; the first
 * successful login runs InitAfterConnection, which builds the uploader and hub and sets
 * IsInitialized. ChangeAuthority swaps the authority URL and client id, and when reconnecting it
 * stores the choice in the registry value tracked by IsEasterEggOpen. RemoveEasterEgg deletes that
 * value and returns to the default authority.
 */
using GardeNia.Api;
using GardeNia.Auth;
using GardeNia.Browser;
using GardeNia.Exception;
using GardeNia.FileManager;
using GardeNia.Logging;
using GardeNia.Registry;
using GardeNia.Window;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace GardeNia;

public static class MainHandler
{
    /// <summary>
    /// Parsed once, when the class is first used, from the App_Debug_Mode resource string.
    /// </summary>
    private static bool _debug = Tools.ParseStringToBool(Resources.App_Debug_Mode);
    public static ConnectionClient Client { get; set; }
    public static bool IsSettingWindowOpen { get; set; }
    public static EAuthority Authority { get; set; }
    public static string AuthorityUrl { get; set; }
    public static string ClientId { get; set; }
    /// <summary>
    /// Backing field for AccessToken, starting empty; Disconnect sets the token back to an empty
    /// string through the property.
    /// </summary>
    public static string _accessToken = "";

    public static string AccessToken
    {
        get => _accessToken;
        set
        {
            Trace.WriteLine("[ AUTH ] New access token has been granted.");
            _accessToken = value;
        }
    }
    public static Status Status { get; set; }
    public static HTMLBuilder HTMLBuilder { get; set; }
    /// <summary>
    /// Set to true at the end of every ChangeStatus call, whatever the status.
    /// </summary>
    public static bool FirstConnectionChecked = false;
    public static bool DelayConnectionNotification = false;
    /// <summary>
    /// Computed once, when the class is first used: true when the value named by
    /// EasterEgg_Registry_Name exists under RegPath, with the key created if it is missing. Later
    /// changes go through IsEasterEggOpen.
    /// </summary>
    private static bool isEasterEggOpen = Globals.Registry.EnsureKeyExists(Globals.Registry.RegPath).GetValue(Resources.EasterEgg_Registry_Name) != null;

    public static bool IsEasterEggOpen
    {
        get => isEasterEggOpen;
        set
        {
            isEasterEggOpen = value;
            // Refreshes the tray connection button using whatever Status holds at the moment of
            // assignment.
            Globals.NotifyIcon.switchConnectionButton(MainHandler.Status, IsEasterEggOpen);
        }
    }

    public static bool IsInitialized { get; set; }

    public static bool IsInitAfterConnectionLaunched = false;
    public static string HubLink { get; set; }

    public static UploaderHandler uploader { get; set; }

    public static string _OtherAuthority = "";
    public static string _OtherClientId = "";

    public static string OtherAuthority
    {
        get => _OtherAuthority;
        set
        {
            if (!value.EndsWith("/"))
            {
                value += "/";
            }
            // Saved before ChangeAuthority runs because its Other branch reads the URL back from
            // the registry, so the saved value is the one that ends up in AuthorityUrl.
            Globals.Registry.Set(Resources.Api_Authority_Other_Registry_Key, value);
            AuthorityUrl = value;
            _OtherAuthority = value;
            // Reconnects on every assignment, so setting OtherAuthority and then OtherClientId
            // disconnects twice.
            ChangeAuthority(EAuthority.Other, true);
        }
    }

    public static string OtherClientId
    {
        get => _OtherClientId;
        set
        {
            // Written to the registry first for the same reason as in OtherAuthority:
            // ChangeAuthority reads the client id back from the registry.
            Globals.Registry.Set(Resources.Api_ClientId_Other_Registry_Key, value);
            ClientId = value;
            _OtherClientId = value;
            ChangeAuthority(EAuthority.Other, true);
        }
    }

    public static Forms Forms = new Forms();

    /// <summary>
    /// The registry is set up before InitDefaultAuthority reads from it, and the authority is
    /// settled before the connection client and HTML builder are created.
    /// </summary>
    public static void Init()
    {
        Globals.Registry.InitializeFully();
        InitDefaultAuthority();
        AppData.Init();
        SQL.Init();
        IsSettingWindowOpen = false;
        Client = new ConnectionClient();
        HTMLBuilder = new HTMLBuilder();
        LogHandler.Log("[ INIT ] MainHandler loaded");
    }

    public static void InitAfterConnection()
    {
        LogHandler.Log("[ INIT ] Running post connection script...");
        // Set first so that any later GetConnection only regenerates the hub instead of running
        // this setup again.
        IsInitAfterConnectionLaunched = true;

        uploader = new UploaderHandler();
        Globals.HubBuilder.Generate();
        IsInitialized = true;
        LogHandler.Log("[ INIT ] Post connection script done.");

        // Runs after IsInitialized is set, so the Connected UI is applied only once the uploader
        // and hub exist.
        ChangeStatus(Status.Connected);
        BackupHandler.ClearOld();

        LogHandler.Log("[ INIT ] Application fully initialized.");
    }

    /// <summary>
    /// When the registry holds a stored authority name, that name is replayed through
    /// ChangeAuthority(string) without reconnecting. Otherwise the Api_Authority_Default resource
    /// decides, and a string matching no case leaves Authority, AuthorityUrl and ClientId
    /// unchanged.
    /// </summary>
    private static void InitDefaultAuthority()
    {
        LogHandler.Log("[ INIT ] Initializing Authority...");

        string? easterEgg = Globals.Registry.EnsureKeyExists(Globals.Registry.RegPath).GetValue(Resources.EasterEgg_Registry_Name) as string;

        if (easterEgg == null)
        {
            switch (Resources.Api_Authority_Default.ToLower())
            {
                case "production":
                case "prod":
                    Authority = EAuthority.Production;
                    AuthorityUrl = Globals.Args.AuthorityProduction;
                    ClientId = Globals.Args.ClientIdProduction;
                    break;

                case "sandbox":
                    Authority = EAuthority.Sandbox;
                    AuthorityUrl = Globals.Args.AuthoritySandbox;
                    ClientId = Globals.Args.ClientIdSandbox;
                    break;

                case "recette":
                    Authority = EAuthority.Recette;
                    AuthorityUrl = Globals.Args.AuthorityRecette;
                    ClientId = Globals.Args.ClientIdRecette;
                    break;

                case "demo":
                    Authority = EAuthority.Demo;
                    AuthorityUrl = Globals.Args.AuthorityDemo;
                    ClientId = Globals.Args.ClientIdDemo;
                    break;

                case "other":
                    Authority = EAuthority.Other;
                    // The URL and the client id fall back to their production values
                    // independently, so a stored URL can end up paired with the production client
                    // id.
                    try
                    {
                        AuthorityUrl = Globals.Registry.Get(Resources.Api_Authority_Other_Registry_Key);
                    }
                    catch
                    {
                        AuthorityUrl = Globals.Args.AuthorityProduction;
                    }
                    try
                    {
                        ClientId = Globals.Registry.Get(Resources.Api_ClientId_Other_Registry_Key);
                    }
                    catch
                    {
                        ClientId = Globals.Args.ClientIdProduction;
                    }
                    break;
            }

            LogHandler.Log("[ INFO ] Loading default authority : " + Resources.Api_Authority_Default);
            LogHandler.Log("[ INFO ] Authority URL : " + AuthorityUrl);
            // The client id is written only to Trace, not to LogHandler.
            Trace.WriteLine("[ INFO ] ClientId : " + ClientId);
        }
        else
        {
            ChangeAuthority(easterEgg);
        }

        LogHandler.Log("[ INIT ] Authority loaded.");
    }

    public static void GetConnection(bool openBrowser = false)
    {
        // Applies to the calling thread only; the login itself runs on a thread-pool task.
        Thread.CurrentThread.SetApartmentState(ApartmentState.STA);

        Task.Run(async () =>
        {
            OpenIdConnect openIdConnect = new();
            Dictionary<string, string> dict = await openIdConnect.Login();

            // An empty result ends the task quietly, leaving the token, the status and the
            // initialization flags as they were.
            if (dict.Count == 0)
            {
                return;
            }

            // A missing "access_token" or "refresh_token" key throws, which faults the task and
            // leads to the error box in the continuation.
            AccessToken = dict["access_token"];
            Globals.Registry.Set(RegKey.Refresh_Token, dict["refresh_token"]);

            // On the first login IsInitialized is still false, so the Connected status is set by
            // InitAfterConnection instead of here.
            if (IsInitialized)
            {
                ChangeStatus(Status.Connected);
            }

            if (!IsInitAfterConnectionLaunched)
            {
                InitAfterConnection();
            }
            else
            {
                Globals.HubBuilder.Generate();
            }
        }).ContinueWith(t =>
        {
            if (t.IsFaulted)
            {
                if (t.Exception == null)
                {
                    ErrorBox.show(new System.Exception("Authentification Error."), true);
                }
                else
                {
                    // t.Exception is the AggregateException wrapping whatever the login task
                    // threw.
                    ErrorBox.show(t.Exception, true);
                }
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Connected updates the icon, the connection button, the small browser, the Welcome view, the
    /// navbar and a notification. Disconnected updates the icon, button and navbar. UnreachableHost
    /// shows a notification and updates the navbar without changing the icon. Any other status only
    /// sets Status and FirstConnectionChecked.
    /// </summary>
    public static void ChangeStatus(Status status)
    {
        LogHandler.Log($"[ INFO ] Connection status is {status}");
        Status = status;
        if (status == Status.Connected)
        {
            Globals.NotifyIcon.ChangeMessageAndIcon(Resources.UI_Notify_Icon_Text_Connected, Globals.Args.ConnectedIcon);
            Globals.NotifyIcon.switchConnectionButton(status, false);
            Globals.NotifyIcon.Main.ShowBrowserSmall();
            Globals.NotifyIcon.Main.SwitchVue(EVue.Welcome, true);
            Globals.NotifyIcon.Main.Navbar.SwitchButtons(status);
            Globals.NotifyIcon.ShowNotification(Status.ConnectionSuccess);
        }
        else if (status == Status.Disconnected)
        {
            Globals.NotifyIcon.ChangeMessageAndIcon(Resources.UI_Notify_Icon_Text_Disconnected, Globals.Args.DisconnectedIcon);
            Globals.NotifyIcon.switchConnectionButton(status, false);
            Globals.NotifyIcon.Main.Navbar.SwitchButtons(status);
        }
        else if (status == Status.UnreachableHost)
        {
            Globals.NotifyIcon.ShowNotification(Resources.Msg_Notify_Icon_Unreachable_Host_Title, Resources.Msg_Notify_Icon_Unreachable_Host);
            Globals.NotifyIcon.Main.Navbar.SwitchButtons(status);
        }
        FirstConnectionChecked = true;
    }

    public static Main getMainWindow()
    {
        return Globals.NotifyIcon.Main;
    }

    /// <summary>
    /// Logs the old settings, then the new ones. Production, Sandbox, Recette and Demo take both
    /// values from Globals.Args; Other reads them from the registry and falls back to production.
    /// </summary>
    public static void ChangeAuthority(EAuthority authority, bool reconnect = true)
    {
        LogHandler.Log("[ INFO ] Changing Authority from :");
        LogHandler.Log("[ INFO ]  Authority URL : " + AuthorityUrl);
        Trace.WriteLine("[ INFO ]  ClientId : " + ClientId);

        switch (authority)
        {
            case EAuthority.Production:
                Authority = EAuthority.Production;
                AuthorityUrl = Globals.Args.AuthorityProduction;
                ClientId = Globals.Args.ClientIdProduction;
                break;

            case EAuthority.Sandbox:
                Authority = EAuthority.Sandbox;
                AuthorityUrl = Globals.Args.AuthoritySandbox;
                ClientId = Globals.Args.ClientIdSandbox;
                break;

            case EAuthority.Recette:
                Authority = EAuthority.Recette;
                AuthorityUrl = Globals.Args.AuthorityRecette;
                ClientId = Globals.Args.ClientIdRecette;
                break;

            case EAuthority.Demo:
                Authority = EAuthority.Demo;
                AuthorityUrl = Globals.Args.AuthorityDemo;
                ClientId = Globals.Args.ClientIdDemo;
                break;

            case EAuthority.Other:
                Authority = EAuthority.Other;
                try
                {
                    AuthorityUrl = Globals.Registry.GetGMARegValue(Resources.Api_Authority_Other_Registry_Key);
                }
                catch
                {
                    AuthorityUrl = Globals.Args.AuthorityProduction;
                }
                try
                {
                    ClientId = Globals.Registry.GetGMARegValue(Resources.Api_ClientId_Other_Registry_Key);
                }
                catch
                {
                    ClientId = Globals.Args.ClientIdProduction;
                }
                break;
        }

        if (reconnect)
        {
            Trace.WriteLine("[ INFO ] User reconnection required");

            // Stores the enum name, such as "Sandbox". At the next start InitDefaultAuthority
            // lowercases it to "sandbox" and matches it in ChangeAuthority(string).
            Globals.Registry.SetValue(Globals.Registry.RegPath, Resources.EasterEgg_Registry_Name, authority.ToString());

            // Disconnect sets Status to Disconnected before IsEasterEggOpen is assigned, so the
            // button refresh in that setter sees the Disconnected status.
            Disconnect();

            IsEasterEggOpen = true;

            Client = new ConnectionClient();
            Globals.NotifyIcon.ShowMain();
        }

        LogHandler.Log("[ INFO ] To :");
        LogHandler.Log("[ INFO ]  Authority URL : " + AuthorityUrl);
        Trace.WriteLine("[ INFO ]  ClientId : " + ClientId);
    }

    /// <summary>
    /// Used when restoring a stored choice, so it never reconnects; names matching no case are
    /// ignored.
    /// </summary>
    public static void ChangeAuthority(string authority)
    {
        switch (authority.ToLower())
        {
            case "production":
            case "prod":
                ChangeAuthority(EAuthority.Production, false);
                break;

            case "sandbox":
                ChangeAuthority(EAuthority.Sandbox, false);
                break;

            case "recette":
                ChangeAuthority(EAuthority.Recette, false);
                break;

            case "demo":
                ChangeAuthority(EAuthority.Demo, false);
                break;

            case "other":
                ChangeAuthority(EAuthority.Other, false);
                break;
        }
    }

    public static void LoadPage(string url)
    {
        Trace.WriteLine("[ INFO ] Loading " + url);

        Globals.NotifyIcon.Main.Browser.Load(url);

        // Recorded after Load is called, so LastLoginUrl holds the most recent URL requested.
        Globals.NotifyIcon.Main.LastLoginUrl = url;
    }

    public static void OpenBrowser()
    {
        Globals.NotifyIcon.ShowMain();
        Globals.NotifyIcon.Main.Browser.Visibility = Visibility.Visible;
        Globals.NotifyIcon.Main.BrowserWrapper.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Clears both the in-memory access token and the refresh token stored in the registry, then
    /// applies the Disconnected UI.
    /// </summary>
    public static void Disconnect()
    {
        Trace.WriteLine("[ INFO ] Hidding browser");

        AccessToken = "";
        Globals.Registry.Set(RegKey.Refresh_Token, "");
        ChangeStatus(Status.Disconnected);
    }

    public static void RemoveEasterEgg()
    {
        RegistryKey key = Globals.Registry.EnsureKeyExists(Globals.Registry.RegPath);
        key.DeleteValue(Resources.EasterEgg_Registry_Name);
        // The debug value may be absent, so any error from deleting it is ignored.
        try
        {
            key.DeleteValue(Resources.EasterEgg_Debug_Registry_Name);
        }
        catch { }

        Disconnect();
        // Runs after the registry value is deleted, so it takes the Api_Authority_Default path
        // instead of replaying a stored authority.
        InitDefaultAuthority();

        IsEasterEggOpen = false;
        Client = new ConnectionClient();
        Globals.NotifyIcon.ShowMain();
    }

    public static EVue GetActualVue()
    {
        return Globals.NotifyIcon.Main.ActualVue;
    }
}
