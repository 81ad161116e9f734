/*
 * Keeps a list of history rows, mirrors them into the embedded CefSharp page by running JavaScript
 * functions, and answers the string messages that page posts back. Rows are always stored, but
 * they are pushed at once only while the history view is shown; the whole list is replayed when
 * the page reports HistoryLoaded. The constructor subscribes to the browser's message event, so
 * Globals.NotifyIcon.Main.Browser must already exist.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Diagnostics;
using System.Text.RegularExpressions;
using CefSharp;
using GardeNia;
using GardeNia.Schema.Database;
using System.Reflection.Emit;
using System.Net.Http;
using NodaTime;
using NodaTime.Text;
using NodaTime.TimeZones;
using GardeNia.FileManager;
using GardeNia.Registry;

namespace GardeNia.Browser
{
    public class HTMLBuilder
    {
        List<HistoryEntry> Entries { get; set; }

        public HTMLBuilder()
        {
            Entries = new List<HistoryEntry>();
            AddMessageListener();
        }

        public void Generate()
        {

            foreach (var entry in Entries)
            {
                InjectEntry(entry);

            }
        }

        public void addEntry(string date, string fileName, string? fileDate, string status, string chest, string[] destination, int size, string url, string icon, string info="", string warning="")
        {
            // The date is read as a UTC instant in yyyyMMddHHmmss form and shown as Paris local
            // time, so 12:30:00 UTC appears as 13:30:00 while Paris is at UTC+1. Malformed text
            // throws when .Value is read.
            Instant instant = InstantPattern.CreateWithInvariantCulture("yyyyMMddHHmmss").Parse(date).Value;
            var tzdb = DateTimeZoneProviders.Tzdb;
            var systemTimeZone = tzdb["Europe/Paris"];
            var zonedDateTime = instant.InZone(systemTimeZone);

            // fileDate is read as yyyyMMdd and rewritten as dd/MM/yyyy from fixed substrings, so
            // fewer than 8 characters throws. A null fileDate yields an empty date.
            HistoryEntry entry = new HistoryEntry($"{zonedDateTime.Hour:00}:{zonedDateTime.Minute:00}:{zonedDateTime.Second:00}", fileName, fileDate == null ? "" : $"{fileDate.Substring(6, 2)}/{fileDate.Substring(4, 2)}/{fileDate.Substring(0, 4)}", status, chest, destination, size, url, icon, info, warning);

            Entries.Add(entry);
            if (MainHandler.GetActualVue() == EVue.History)
            {
                this.InjectEntry(entry);
            }
        }

        public void InjectEntry(HistoryEntry entry)
        {

            Trace.WriteLine("Injecting entry to embedded browser...");

            // The row's HTML is placed inside a JavaScript template literal passed to appendTable.
            Globals.NotifyIcon.Main.Browser.GetMainFrame()
                .ExecuteJavaScriptAsync($"appendTable(`{entry.ToHtmlTr()}`);");
        }

        private void AboutLoadedInjection()
        {
            string v = Globals.Args.Version;
            if(v == "0.0.0.0")
            {
                v = Resources.UI_About_Text_Developer_Version;
            }
            string script = $"setUrl(`{MainHandler.AuthorityUrl}`);" + 
                            $"setVersion(`{v}`);";

            Globals.NotifyIcon.Main.Browser.GetMainFrame().ExecuteJavaScriptAsync(script);
        }

        public void AddMessageListener()
        {
            Globals.NotifyIcon.Main.Browser.JavascriptMessageReceived += Browser_JavascriptMessageReceived;
        }
        private void ExecuteScript(string script)
        {
            Globals.NotifyIcon.Main.Browser.GetMainFrame().ExecuteJavaScriptAsync(script);
        }

        public void ChangeSettingFolderText(string str)
        {
            // Backslashes are doubled before quotes are escaped, so the text fits in a
            // single-quoted JavaScript string; C:\Hub becomes C:\\Hub. Reversing the order would
            // double the backslash added in front of each quote.
            string escaped = str.Replace(@"\", @"\\").Replace("'", @"\'");
            ExecuteScript($"setFolder('{escaped}')");
        }

        private void ChangeGMAHubFolder()
        {
            var newDir = MainHandler.Forms.ChangeHubPath();
            // A null path means the dialog was cancelled; picking the current hub path also
            // changes nothing.
            if(newDir == null || newDir == HubBuilder.GMAPath)
            {
                // cancelled
                return;
            }
            ChangeSettingFolderText(newDir);
            Globals.HubBuilder.changeHubPath(newDir);
        }
        
        private void Browser_JavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            Trace.WriteLine(e.Message);
            if (e.Message is string message)
            {

                // Exact message names are handled here and return; anything else falls through to
                // the prefix and URL checks below. Each *Loaded message clears BrowserWaitLoad
                // before injecting that page's data.
                switch (message)
                {
                    case "WelcomeLoaded":
                        MainHandler.getMainWindow().BrowserWaitLoad = false;
                        return;
                    case "HistoryLoaded":
                        MainHandler.getMainWindow().BrowserWaitLoad = false;
                        Generate();
                        return;
                    case "AboutLoaded":
                        MainHandler.getMainWindow().BrowserWaitLoad = false;
                        AboutLoadedInjection();
                        return;
                    case "OpenHub":
                        Tools.OpenUrl(MainHandler.HubLink);
                        return;
                    case "OpenGMA":
                        Tools.OpenUrl(MainHandler.AuthorityUrl);
                        return;
                    case "SettingsLoaded":




                        ChangeSettingFolderText(Globals.Registry.Get(RegKey.Hub_Path));

                        // The stored value is compared case-insensitively with "true". The bool is
                        // lowercased because bool.ToString gives "True", which is not a JavaScript
                        // literal.
                        bool autostart = Globals.Registry.Get(RegKey.Autostart).ToLower() == "true";

                        ExecuteScript($"setAutostart({autostart.ToString().ToLower()}); " +
                                      $"setBackupTimeText({BackupHandler.GetBackupTime()});");

                        return;
                    case "SettingsDisconnect":
                        Globals.NotifyIcon.Disconnect();
                        return;
                    case "SettingsSynchronize":
                        Globals.HubBuilder.Generate();
                        Globals.NotifyIcon.ShowNotification(Resources.Msg_Notify_Icon_Notification_Synchronization_Success_Title, Resources.Msg_Notify_Icon_Notification_Synchronization_Success_Text);
                        return;
                    case "SettingsChangeFolder":
                        ChangeGMAHubFolder();
                        return;
                    case "SettingsSetAutostartOn":
                        Globals.Registry.Set(RegKey.Autostart, "true");
                        return;
                    case "SettingsSetAutostartOff":
                        Globals.Registry.Set(RegKey.Autostart, "false");
                        return;
                    case "SettingsOpenBackup":
                        Process.Start("explorer.exe", BackupHandler.SaveDir);
                        return;
                    case "SendLogs":
                        Api.Endpoints.SendLogs();
                        return;
                    default:
                        break;


                }

                if(message.StartsWith("SettingsSetBackupTime"))
                {
                    Trace.WriteLine("set backuptime");
                    // The greedy pattern takes the digits after the last '#', so
                    // "SettingsSetBackupTime#7" gives "7". With no '#' or no digits the group is
                    // empty, int.Parse throws and the change is only logged.
                    Match m = new Regex(@".*#([0-9]*)").Match(message);
                    string backupDays = m.Groups[1].Value;

                    try
                    {
                        BackupHandler.SetBackupTime(int.Parse(backupDays));
                    }catch
                    {
                        Trace.WriteLine("[ WARN ] Backup time change ignored. Could not parse " + backupDays + ".");
                    }

                } else if (Uri.TryCreate(message, UriKind.Absolute, out Uri? uri)
                           && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    // Only absolute http or https addresses reach the default browser; any other
                    // unknown message is logged and ignored.
                    Trace.WriteLine($"Opening {e.Message} in the default browser");
                    Tools.OpenUrl(uri.AbsoluteUri);
                } else
                {
                    Trace.WriteLine("[ WARN ] Ignored message from embedded browser: " + message);
                }
   
            }

            
        }
    }
}
