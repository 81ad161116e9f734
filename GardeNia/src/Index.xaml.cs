/*
 * Starts the WPF control. The constructors set up the arguments, registry, debug mode, app data
 * and logging, and then a named mutex decides whether this process is the first instance. The
 * first instance logs its environment, initializes MainHandler, connects in the background and
 * removes leftover installer files. A later instance runs as a CefSharp browser subprocess or
 * forwards a protocol callback URL, then exits. Debug mode comes from a registry value with a
 * resource default, and a -debug argument can switch it on afterwards.
 */
using GardeNia.Api;
using GardeNia.Auth;
using GardeNia.Exception;
using GardeNia.FileManager;
using GardeNia.Logging;
using GardeNia.Registry;
using GardeNia.Schema;
using GardeNia.Window;
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using static GardeNia.Logging.LogHandler;

namespace GardeNia
{
    public partial class Index : UserControl
    {
        string[] ExecutableArgs;

        [DllImport("Kernel32", EntryPoint = "AllocConsole")]
        public static extern void AllocConsole();

        [DllImport("Kernel32", EntryPoint = "FreeConsole")]
        public static extern void FreeConsole();

        public Index(CustomArgs customArgs)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            ExecutableArgs = [];

            Globals.Args = customArgs;
            
            InitializeComponent();

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // Replaces any handler created lazily before this point, so SetDebug below reads
            // through a new one.
            Globals.Registry = new RegistryHandler();

            SetDebug();

            AppData.PreInit();

            LogHandler.Init();

            ErrorBox.Debug = Globals.Debug;
        }

        public Index(object sender, StartupEventArgs e, CustomArgs customArgs) : this(customArgs) 
        {
            ExecutableArgs = e.Args;
            readArgs(ExecutableArgs);
            // Copied again because readArgs may have switched Debug on after the first constructor
            // copied it.
            ErrorBox.Debug = Globals.Debug;
            try
            {
                // Exceptions from either path reach ErrorBox.show, including a failure in the
                // other-instance task, which Wait rethrows.
                InstanceHandler.Execute(Globals.Args.AppName, FirstInstance, OtherInstance);
            }
            catch (System.Exception ex)
            {
                ErrorBox.show(ex, true);
            }
        }

        /// <summary>
        /// A missing registry value falls back to the resource default. Any exception also falls
        /// back, for example a stored value that is not a string and fails the cast.
        /// </summary>
        private static void SetDebug()
        {
            try
            {
                var value = (string?)Globals.Registry.EnsureKeyExists(Globals.Registry.RegPath).GetValue(GardeNia.Resources.EasterEgg_Debug_Registry_Name);

                if (value == null)
                {
                    value = GardeNia.Resources.App_Debug_Mode;
                }
                Globals.Debug = Tools.ParseStringToBool(value);
            }
            catch
            {
                Globals.Debug = Tools.ParseStringToBool(GardeNia.Resources.App_Debug_Mode);
            }
        }

        /// <summary>
        /// Only the exact argument -debug is recognized, and it can only turn Debug on, never off.
        /// </summary>
        private static void readArgs(string[] args)
        {
            foreach (var arg in args)
            {
                if (arg == "-debug")
                {
                    Globals.Debug = true;
                }
            }
        }

        private void FirstInstance()
        {
            if (ExecutableArgs.Length != 0)
            {
                Trace.WriteLine("Parameters : " + string.Join("; ", ExecutableArgs));
            }
            else
            {
                Trace.WriteLine("Parameters : None");
            }

            Trace.WriteLine($"[ INIT ] Opening debug console : {Globals.Debug}");
            // Gives this process a console window when Debug is on; OtherInstance detaches with
            // FreeConsole.
            if (Globals.Debug) AllocConsole();
            Trace.WriteLine("[ INIT ] Current scope : " + Globals.Args.Scope);

            if (Tools.IsAdministrator())
            {
                Trace.WriteLine("[ INIT ] Application is running on elevated prompt!");
            }
            else
            {
                Trace.WriteLine("[ INIT ] Application is running as user.");
            }

            if (ExecutableArgs.Length != 0)
            {
                Trace.WriteLine("Parameters : " + string.Join("; ", ExecutableArgs));
            }
            else
            {
                Trace.WriteLine("Parameters : None");
            }

            Trace.WriteLine($"[ INIT ] Opening debug console...");
            Trace.WriteLine("[ INIT ] Current scope : " + Globals.Args.Scope);
            
            if (Tools.IsAdministrator())
            {
                Trace.WriteLine("[ INIT ] Application is running on elevated prompt!");
            }
            else
            {
                Trace.WriteLine("[ INIT ] Application is running as user.");
            }

            Log("[ INIT ] Starting app...");
            Log("[ INIT ] Application Version : " + Globals.Args.Version);
            Log("[ INIT ] .NET Version : " + Environment.Version.ToString());

            // Init catches its own errors, so the installer cleanup below still runs after a
            // failed initialization.
            Init();

            RemoveTemporaryInstallationFiles();
        }

        /// <summary>
        /// Deletes three installer leftovers next to the executable. A file that cannot be deleted
        /// throws out of FirstInstance to the constructor's catch.
        /// </summary>
        private void RemoveTemporaryInstallationFiles()
        {
            var exeFolder = Path.GetDirectoryName(Tools.GetExePath())!;

            var exefile = Path.Combine(exeFolder, "installer.exe");
            var execonfig = Path.Combine(exeFolder, "installer.exe.config");
            var statefile = Path.Combine(exeFolder, "installer.InstallState");

            if (File.Exists(exefile)) File.Delete(exefile);
            if (File.Exists(execonfig)) File.Delete(execonfig);
            if (File.Exists(statefile)) File.Delete(statefile);
        }

        private void Init()
        {
            try
            {
                MainHandler.Init();
                InitMainHandler();
            }
            catch (System.Exception ex)
            {
                Log(ex.Message);
                ErrorBox.show(ex, true);
            }
        }

        private void InitMainHandler()
        {
            LogHandler.Log("[ INIT ] Initializing MainHandler...");

            // Runs on a thread-pool thread so the UI is not blocked. Any exception, including an
            // invalid refresh token, marks MainHandler initialized but Disconnected and shows a
            // failure notification.
            Task.Run(async () =>
            {
                try
                {
                    Endpoints.TestConnectionAsync();
                    await InitMainHandlerAsync();
                }
                catch (System.Exception ex)
                {
                    MainHandler.IsInitialized = true;
                    MainHandler.ChangeStatus(Status.Disconnected);
                    Globals.NotifyIcon.ShowNotification(Status.ConnectionFailed);
                    Log(ex);

                }
            });
        }

        private async Task InitMainHandlerAsync()
        {
            if (await Endpoints.TestConnectionAsync())
            {
                if (MainHandler.Client.GetRefresh().IsError)
                {
                    throw new System.Exception("Invalid Refresh Token");
                }
                MainHandler.InitAfterConnection();
            }
            else
            {
                MainHandler.ChangeStatus(Status.UnreachableHost);
                // Polls every two seconds, blocking the pool thread between checks, until the host
                // answers.
                while(!await Endpoints.TestConnectionAsync())
                {
                    Thread.Sleep(2000);
                    Trace.WriteLine("[ INFO ] Waiting for internet connection...");
                }

                // Restarts initialization on the UI thread. InitMainHandler only starts a new
                // task, so IsInitialized is set and the main view is shown before that retry has
                // finished.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    InitMainHandler();
                    MainHandler.IsInitialized = true;
                    Globals.NotifyIcon.ShowMain();
                });
            }
        }

        private void OtherInstance()
        {
            FreeConsole();

            // The CefSharp subprocess entry point always runs first with this process's arguments;
            // its exit code only matters when the first argument is not a callback URL.
            int exitCode = CefSharp.BrowserSubprocess.SelfHost.Main(ExecutableArgs);

            // For example, an argument of ProtocolUrl followed by "://callback?state=abc" yields
            // state "abc"; a callback without a state parameter throws.
            if (ExecutableArgs.Length != 0 && ExecutableArgs[0].StartsWith(Globals.Args.ProtocolUrl + "://callback"))
            {
                Uri uri = new Uri(ExecutableArgs[0]);
                var query = HttpUtility.ParseQueryString(uri.Query);
                string state = query.Get("state") ?? throw new System.Exception("Did not receive a 'state' field");
                CallbackManager callbackManager = new(Globals.Args.ProtocolUrl, CancellationToken.None, state);
                // Blocks until the callback URL has been handed to the sending pipe, then falls
                // through to exit.
                callbackManager.OpenSendingPipe(ExecutableArgs[0]).Wait();
            }
            else
            {
                if (exitCode >= 0) {  Environment.Exit(0); }
            }
            // Unless it throws, every path through this method ends the process with exit code 0,
            // before InstanceHandler's own exit.
            Environment.Exit(0);
        }
    }
}
