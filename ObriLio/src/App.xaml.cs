/*
 * Gathers names, the version, per-environment authority and client-id strings, a colour, icons and
 * welcome text into one CustomArgs object at startup, then builds GardeNia.Index from it and the
 * startup event on the dispatcher thread. Icons stored as byte arrays become Icon objects through
 * a memory stream. Dispatcher exceptions go to an error box and are marked handled.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Windows;

using GardeNia;
using GardeNia.Exception;
using GardeNia.Schema;

using ObriLio;

using Drawing = System.Drawing;
using Com = System.ComponentModel;
using Diagnostics = System.Diagnostics;
using Res = ObriLio.Resources;
using Threading = System.Windows.Threading;



namespace ObriLio
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App: Application
    {

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Arguments are positional, so their order must follow the CustomArgs constructor;
            // Ico_Folder is passed as is because its resource already yields an Icon.
            CustomArgs ca = new CustomArgs(
                Res.App_Name                 ,
                Res.App_Small_Name           ,
                this.GetVersion()            ,
                Res.Scope                    ,
                Res.App_Registry_Name        ,
                Res.App_Protocol_Url         ,
                Res.Api_Authority_Production ,
                Res.Api_ClientId_Production  ,
                Res.Api_Authority_Recette    ,
                Res.Api_ClientId_Recette     ,
                Res.Api_Authority_Sandbox    ,
                Res.Api_ClientId_Sandbox     ,
                Res.Api_Authority_Demo       ,
                Res.Api_ClientId_Demo        ,
                Res.Color_Primary            ,
                this.ByteToIcon(Res.Ico_Connected)  ,
                this.ByteToIcon(Res.Ico_Disconnected),
                Res.Ico_Folder               ,
                Res.welcome
            );
            Dispatcher.Invoke(() =>
            {
                GardeNia.Index index = new GardeNia.Index(sender, e, ca);
                // Only exactly one command-line argument triggers the notice; zero or several
                // arguments show nothing.
                if (e.Args.Length == 1) { MessageBox.Show("Now opening file: \n\n" + e.Args[0]); }
            });
        }


        private Drawing.Icon ByteToIcon(byte[] bytes) {
            using (MemoryStream memory = new MemoryStream(bytes))
            {
                return new Drawing.Icon(memory);
            }
        }

        /// Gets unhandled exception
        [Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:Ne pas intercepter les types d'exception générale")]
        private void Application_DispatcherUnhandledException(object? sender, Threading.DispatcherUnhandledExceptionEventArgs e) {
            Console.WriteLine("ErrorBox");
            ErrorBox.show(e.Exception, true);
            // Marking the exception handled stops WPF from shutting the application down after the
            // error box.
            e.Handled = true;
        }


        private string GetVersion()
        {
            Version? version = Assembly.GetExecutingAssembly().GetName().Version;
            return version is null? "0.0.0.0": version.ToString();
        }
    }
}
