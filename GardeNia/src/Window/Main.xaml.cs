/*
 * The main window. It hosts a CefSharp browser beside a content panel holding the current IVue
 * view. The constructor initialises Cef, which serves local pages through a custom scheme mapped
 * to AppData.ResourcesPath. It then attaches a login-aware request handler and an empty context
 * menu, and starts a background wait for the first connection check. SwitchVue swaps the view and
 * loads its page. Most UI methods go through Dispatcher.Invoke, so background threads can call
 * them. Closing only hides the window.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using CefSharp;
using CefSharp.Enums;
using CefSharp.Handler;
using CefSharp.SchemeHandler;
using CefSharp.Wpf;
using GardeNia.Auth;
using GardeNia.FileManager;
using GardeNia.Logging;
using Microsoft.Win32;
using NodaTime;
using System.Windows.Interop;
using Duende.IdentityModel.Client;
using Resources = GardeNia.Resources;
using static System.Net.WebRequestMethods;

namespace GardeNia.Window {
    /// <summary>
    /// Logique d'interaction pour Main.xaml
    /// </summary>
    public partial class Main : System.Windows.Window {

        /// <summary>
        /// The current view. SwitchVue replaces it and adds it to Content, so it must be a
        /// UserControl.
        /// </summary>
        public IVue Vue;

        public EVue ActualVue { get; set; }

        public ChromiumWebBrowser Browser { get; set; }
        /// <summary>
        /// While true, a non-forced LoadUrlAsync polls every 100 ms until it turns false. The
        /// constructor starts it false.
        /// </summary>
        public bool BrowserWaitLoad { get; set; }
        /// <summary>
        /// LoginRequestHandler reads this through a lambda at call time, so it always gets the
        /// latest value. It reloads this URL when the login callback carries an error.
        /// </summary>
        public string LastLoginUrl = "";
        /// <summary>
        /// Counts logo clicks. AddClick returning true reveals the EasterEgg control, and SwitchVue
        /// calls EnterAbout or LeaveAbout on every view change.
        /// </summary>
        private GardeNia.EasterEgg LogoClicks = new GardeNia.EasterEgg();

        public Main() {
            ActualVue = EVue.Null;
            BrowserWaitLoad= false;

            InitializeComponent();
            // This is the control's first Authority assignment, so it builds the list without
            // calling MainHandler.ChangeAuthority.
            EasterEgg.Authority = MainHandler.Authority;
           Title = Globals.Args.AppName;
            DataContext = this;

            // This must run before the handlers below are assigned, because initBrowser creates
            // Browser.
            initBrowser();

            Browser.RequestHandler = new LoginRequestHandler( () => { return LastLoginUrl; });
            
            Browser.MenuHandler = new CustomMenuHandler();

            Navbar.LogoClickAction = OnLogoClick;


            LogHandler.Log($"[ INIT ] Main loaded");
            LogHandler.Log($"[ INIT ] Post Main scripts :");

            LogHandler.Log($"[ INIT ] Fetching connection...");
            RequestConnectionOnStartup();
        }

        private int initBrowser() { 
            LogHandler.Log($"[ INIT ]Initializing Browser...");
            // Both cache folders live under the local application data folder named after the app,
            // with CachePath nested inside RootCachePath.
            var settings = new CefSettings() {
                CachePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $"{Globals.Args.AppName}\\RootCache\\Cache"),
                RootCachePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $"{Globals.Args.AppName}\\RootCache"),
            };


            settings.RegisterScheme(new CefCustomScheme
            {
                SchemeName = GardeNia.Resources.App_Browser_Scheme_Name,
                DomainName = GardeNia.Resources.App_Browser_Domain_Name,
                SchemeHandlerFactory = new FolderSchemeHandlerFactory(
                    rootFolder: AppData.ResourcesPath,
                    hostName: GardeNia.Resources.App_Browser_Domain_Name
                )
            });


            var browserPath = Tools.GetExePath();

            LogHandler.Log($"[ INFO ] CefSharp Executable path : {browserPath}");

            // When the path is a .dll, Cef sub-processes are launched from AppName.exe in the same
            // directory; otherwise the executable itself is used.
            if (browserPath.EndsWith(".dll"))
                settings.BrowserSubprocessPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(browserPath)!, Globals.Args.AppName + ".exe");
            else settings.BrowserSubprocessPath = browserPath;

            // Cef can be initialised only once per process, so an existing initialisation counts
            // as success. A failure is only logged, and the browser control is still created.
            var success = Cef.IsInitialized == true || Cef.Initialize(settings);

            if (!success)
            {
                var code = Cef.GetExitCode();
                if (code == CefSharp.Enums.ResultCode.NormalExitProcessNotified)
                {
                    LogHandler.Log($"Cef.Initialize failed with {code}, another process is already using cache path {settings.CachePath}");
                }
                else
                {
                    LogHandler.Log($"Cef.Initialize failed with {code}, check the log file for more details.");
                }
            }

            Browser = new ChromiumWebBrowser();
            BrowserWrapper.Children.Add(Browser);
            LogHandler.Log($"[ INIT ] Browser loaded.");
            return 0;
        }

        /// <summary>
        /// Dispatcher.Invoke returns once the async lambda reaches its first await, so SwitchVue
        /// can return the requested value before the page load and view swap finish. Asking again
        /// for the current view does nothing unless force is true.
        /// </summary>
        public EVue SwitchVue(EVue vue ,bool force = false) {
            Dispatcher.Invoke(async () => {

                if (!force && ActualVue == vue)
                    return;

                Content.Children.Clear();
                HideBrowser();

                // Only the Settings, History and About pages get this appName query string; the
                // Welcome URL does not.
                string url = "?appName=" + Globals.Args.AppName; 

                switch (vue)
                {
                    case EVue.Welcome:
                        Navbar.SwitchHighlight(Navbar.Home);
                        ShowBrowserSmall();

                        string tmpUrl = $"{GardeNia.Resources.App_Browser_Scheme_Name}://{GardeNia.Resources.App_Browser_Domain_Name}/{GardeNia.Resources.App_Resources_Resources_Welcome_File_Name}";

                        // Only Welcome passes force on, which lets LoadUrlAsync retry until the
                        // browser address matches.
                        await LoadUrlAsync(tmpUrl ,force ,1);
                        LogHandler.Log($"[ INFO ] Browser Visibility : {Browser.Visibility}");
                        LogoClicks.LeaveAbout();

                        Vue = new Welcome();
                        break;

                    case EVue.Settings:
                        Navbar.SwitchHighlight(Navbar.Settings);
                        ShowBrowserSmall();

                        string tmpUrlSett = $"{GardeNia.Resources.App_Browser_Scheme_Name}://{GardeNia.Resources.App_Browser_Domain_Name}/{GardeNia.Resources.App_Resource_Settings_File_Name}" + url;

                        await LoadUrlAsync(tmpUrlSett,false ,1);

                        Vue = new Settings();

                        LogoClicks.LeaveAbout();
                        break;

                    case EVue.History:
                        Navbar.SwitchHighlight(Navbar.History);
                        ShowBrowserSmall();
                        string tmpUrlHist = $"{GardeNia.Resources.App_Browser_Scheme_Name}://{GardeNia.Resources.App_Browser_Domain_Name}/{GardeNia.Resources.App_Resources_Resources_History_File_Name}"+ url;

                        await LoadUrlAsync(tmpUrlHist, false, 1);

                        Vue = new History();

                        LogoClicks.LeaveAbout();
                        break;

                    case EVue.About:
                        Navbar.SwitchHighlight(Navbar.About);
                        ShowBrowserSmall();
                        string tmpUrlAbout = $"{GardeNia.Resources.App_Browser_Scheme_Name}://{GardeNia.Resources.App_Browser_Domain_Name}/{GardeNia.Resources.App_Resources_Resources_About_File_Name}"+ url;

                        await LoadUrlAsync(tmpUrlAbout, false, 1);

                        Vue = new About(); 

                        LogoClicks.EnterAbout();
                        break;
                }

                Content.Children.Add((UserControl)Vue);
                ActualVue = vue;
            });
            return vue;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Hiding the window must not end the app, so shutdown has to be requested explicitly.
            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            base.OnClosing(e);
            // Cancelling the close and hiding instead keeps the window and its browser alive to be
            // shown again.
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Runs on the thread pool. It polls MainHandler.FirstConnectionChecked every 500 ms, then,
        /// only for UnreachableHost or Disconnected, waits one second and shows the window on the
        /// Welcome view.
        /// </summary>
        private void RequestConnectionOnStartup() {
            Task.Run(() => {
                while(!MainHandler.FirstConnectionChecked) {
                    Trace.WriteLine("[ INFO ] Waiting for connection...");
                    System.Threading.Thread.Sleep(500);
                }

                

                if (MainHandler.Status == Status.UnreachableHost || MainHandler.Status == Status.Disconnected) {
                    LogHandler.Log("[ INFO ] Requesting Connection");
                     System.Threading.Thread.Sleep(1000); 
                    Dispatcher.Invoke(() => {
                        Globals.NotifyIcon.ShowMain();
                        Trace.WriteLine("opezjkgfzeopkfzeopkfpzef");
                        // Force makes Welcome reload even if it is already the current view.
                        SwitchVue(EVue.Welcome, true);
                    });
                }

                LogHandler.Log("[ INIT ] Connection script done.");
            });
        }

        private void OnLogoClick() { 
            if(LogoClicks.AddClick()) 
                EasterEgg.Visibility  = Visibility.Visible; 
        }


        public void HideBrowser() {
            Dispatcher.Invoke(() => {
                BrowserWrapper.Visibility = Visibility.Hidden;
            }); 
        }

        public void ShowBrowser() {
            Dispatcher.Invoke(() => {
                // The browser spans both grid columns here, while ShowBrowserSmall confines it to
                // column 1.
                BrowserWrapper.SetValue(Grid.ColumnProperty, 0);
                BrowserWrapper.SetValue(Grid.ColumnSpanProperty, 2);
                BrowserWrapper.Visibility = Visibility.Visible;
            }); 
        }

        /// <summary>
        /// Without force, Browser.Load is queued to the thread pool from the dispatcher, so loading
        /// may start after this returns; it then waits only while BrowserWaitLoad is set. With
        /// force, it does nothing if the address already matches or triesLeft is 0. Otherwise it
        /// waits 200 ms, loads once, and repeats with one try fewer. With the default 20 tries, it
        /// stops after 20 rounds.
        /// </summary>
        public async Task LoadUrlAsync(string url, bool force = false ,int printCount = 1, int triesLeft = 20) {
            if (!force) {
              this.Dispatcher.Invoke(() => {

                  Task.Run(() => {
                      if (printCount > 0)
                          Trace.WriteLine("[ INFO ] Loading " + url);
                      Browser.Load(url);
                  }); 
          });
                if (BrowserWaitLoad) {
                   await BrowserWaitLoadAsync(); 
                    await Task.Delay(100); 
                }
            }
            else if (Browser.Address != url && triesLeft > 0) {
                await Task.Delay(200);
                await LoadUrlAsync(url, false, printCount);
                // Drops printCount so that, starting from 1, only the first attempt logs the URL.
                if(printCount > 0 ) printCount--;
                // This call is not awaited, so a caller awaiting a forced load resumes after the
                // first round while later rounds continue.
                LoadUrlAsync(url, true, printCount, triesLeft - 1);
            }
        }

        /// <summary>
        /// Recurses in 100 ms steps until BrowserWaitLoad becomes false. It returns at once if it
        /// is already false.
        /// </summary>
        private async Task BrowserWaitLoadAsync() {

            if (BrowserWaitLoad) {
                Trace.WriteLine( "Waiting for browser to load completely...");
                await Task.Delay(100); 
                await BrowserWaitLoadAsync();
            }
        }

        public void LoadHtml(string html) {
            this.Dispatcher.Invoke(() => {
                // The true argument asks CefSharp to base64-encode the HTML before loading it.
                WebBrowserExtensions.LoadHtml(Browser, html, true); 
            }); 
        }

        public void ShowBrowserSmall() {
            Dispatcher.Invoke(() => {
                BrowserWrapper.SetValue(Grid.ColumnProperty, 1);
                BrowserWrapper.SetValue(Grid.ColumnSpanProperty, 1);
                BrowserWrapper.Visibility = Visibility.Visible;
            }); 
        }

        public void openDevTools() { 
            Browser.ShowDevTools();
        }

        public void LoadBlankPage() { 
            // The returned task is not awaited, so this returns before the blank page loads.
            LoadUrlAsync($"{GardeNia.Resources.App_Browser_Scheme_Name}://{GardeNia.Resources.App_Browser_Domain_Name}/{GardeNia.Resources.App_Resources_Resources_Blank_File_Name}", false, 1);
        }

        #region Transition 

        public void ShowTransition() {
            Trace.WriteLine("[ INFO ] Showing transition...");
            Dispatcher.Invoke(() => {
                Transition.Show(); 
            }); 
        }

        public void HideTransition(bool waitBrowserLoad = false) { 
            Dispatcher.Invoke(async () => {

                // If the browser is loading, this waits 200 ms once and calls itself without the
                // wait flag. Both calls then hide the overlay, so it never waits longer than one
                // delay.
                if (waitBrowserLoad && Browser.IsLoading) {
                   await Task.Delay(200); HideTransition();
                }

                Transition.Hide();
                
            }); 
        }

        public void HideTransitionAfterBrowserLoadedAsync(string address) { 
        // Moves the polling off the caller's thread; the returned task is discarded.
        _=Task.Run(() => { HideTransitionAfterBrowserLoaded(address); });
        }

            public void HideTransitionAfterBrowserLoaded(string address) { 
        // Checks Browser.Address on the UI thread every 200 ms until it equals address, then hides
        // the overlay after the loading check.
        Dispatcher.Invoke(async () => {

            LogHandler.Log(Browser.Address);
            if (Browser.Address != address) {
                LogHandler.Log(Browser.Address);
                await Task.Delay(200); HideTransitionAfterBrowserLoaded(address); 
            }
            else { 
                Trace.WriteLine("[ INFO ] Hiding transition...");
                HideTransition(true);
            }
            
        });
        }
#endregion

        /// <summary>
        /// Watches each navigation. The count resets whenever the URL differs from the previous one
        /// and counts repeats of the same URL: from count 2 each repeat sleeps 200 ms. At count 20,
        /// or when the query has error=invalid_scope, it logs; at 20 it also stops the browser. It
        /// returns false on every path, and in CefSharp that lets the navigation go ahead.
        /// </summary>
        class LoginRequestHandler :RequestHandler {

            public Func<string> GetLastUrl { get ; set; }

            public string tmpUrl = "";
            private int count;

            public LoginRequestHandler( Func<string> getLastUrl) {
                GetLastUrl = getLastUrl;
            }

            protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect) { 

                NameValueCollection qscoll = HttpUtility.ParseQueryString(new Uri(request.Url).Query) ;

                if (tmpUrl != request.Url) {
                    count = 0;
                    Trace.WriteLine(tmpUrl + " : " + request.Url);
                    tmpUrl = request.Url;
                }

                if(count == 0 )
                    Trace.WriteLine($"[ INFO ] Processing {request.Url}");

                if (count > 1) {
                    System.Threading.Thread.Sleep(200);
                    Trace.WriteLine($"[ INFO ] Processing retry {count}...");
                }


                if (count >= 20 || qscoll.Get("error") == "invalid_scope" ) {
                    LogHandler.Log($"[ WARN ] Processing of request canceled. { qscoll.Get("error") ?? $"Processing failed after {count} retries" }.");
                    if (count >= 20) chromiumWebBrowser.Stop();
                    count = 0;
                    return false ;
                } 

                count++;

                // A redirect to the app's callback scheme, built from Globals.Args.SmallName, ends
                // the login. An error parameter reloads the last login URL. Otherwise the full
                // callback URL, tagged with its state value, is passed on through CallbackManager.
                if ( isRedirect && request.Url.StartsWith("com-sydavo-" + Globals.Args.SmallName + "://callback")) {

                    Uri requestUrl = new Uri(request.Url);

                   if(qscoll.Get("error") != null) {
                        chromiumWebBrowser.Load(GetLastUrl());
                    }
                   else { 
                        Trace.WriteLine("             # URL");
                        Trace.WriteLine(requestUrl);

                        var state = HttpUtility.ParseQueryString(requestUrl.Query).Get("state");

                        CallbackManager callbackManager = new CallbackManager(Globals.Args.ProtocolUrl, CancellationToken.None, state);
                        callbackManager.OpenSendingPipe(request.Url);
                      
                    }

                   
                }

                return false ;
            }

        }


        /// <summary>
        /// Clearing the menu model leaves the right-click menu with no entries. Returning false
        /// from RunContextMenu and OnContextMenuCommand leaves the default handling in place for
        /// that empty menu.
        /// </summary>
        class CustomMenuHandler : IContextMenuHandler {
            public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model) {
                model.Clear();
            }

            public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags) {
                return false;
            }

            public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame) {
            }

            public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback) {
                return false;
            }
        }
    }
}
