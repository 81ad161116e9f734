/*
 * Shows a task dialog for an error, after optionally writing a LogReport, and offers to send the
 * logs, quit or ignore. Sending shows a second page once the upload call has returned. Both
 * buttons on that page shut the application down, while Ignore only closes the dialog.
 */
using GardeNia.Api;
using GardeNia.FileManager;
using GardeNia.Logging;

using System;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace GardeNia.Exception
{
    public static class ErrorBox
    {
        static TaskDialogPage page;
        public static bool Debug { get; set; }

        /// <summary>
        /// Endpoints.SendLogs runs before this page is shown. By the time the user sees the page,
        /// the marquee has become a full bar and Quit is enabled.
        /// </summary>
        private static void SendLogThenLeave(object sender, EventArgs e)
        {
            var button = new TaskDialogButton("Quitter", true, true);
            var ignoreButton = new TaskDialogButton("Annuler", true, true);

            button.Enabled = false;

            button.Click += ExitApplication;
            ignoreButton.Click += ExitApplication;

            // This local page shadows the static field, which holds only the page built by show.
            var page = new TaskDialogPage
            {
                Text = "Envoi du rapport en cours...",
                ProgressBar = new TaskDialogProgressBar(),
            };

            page.Buttons.Add(ignoreButton);
            page.Buttons.Add(button);

            page.ProgressBar.State = TaskDialogProgressBarState.Marquee;

            Endpoints.SendLogs();

            page.Text = "Envoi du rapport terminé.";
            button.Enabled = true;
            ignoreButton.Enabled = false;
            page.ProgressBar.State = TaskDialogProgressBarState.Normal;
            page.ProgressBar.Value = 100;

            TaskDialog.ShowDialog(page, TaskDialogStartupLocation.CenterScreen);
        }
        

        private static void ExitApplication(object sender, EventArgs e)
        {
            // Closing any dialog button wired here ends the whole WPF application, not just the
            // dialog.
            Application.Current.Shutdown();
        }

        [STAThread]
        public static void show(System.Exception e, bool report = true)
        {
            if (report)
            {
                var logreport = new LogReport(e);
                logreport.Generate();
            }



            var sendReportButton = new TaskDialogButton("Envoyer le rapport d'erreur", true, true);
            var quitButton = new TaskDialogButton("Quitter", true, true);

            sendReportButton.Click += SendLogThenLeave;
            quitButton.Click += ExitApplication;

            var page = new TaskDialogPage
            {
                Caption = "L'application " + Globals.Args.AppName + " rencontré une erreur",
                Text = $"Une erreur s'est produite : " + e.Message,
                Icon = TaskDialogIcon.Error,
                Buttons = new TaskDialogButtonCollection()
                {
                    sendReportButton,
                    quitButton
                }
            };

            ErrorBox.page = page;

            // Ignore has no click handler, so it just closes the dialog and show returns to its
            // caller.
            TaskDialogButton ignoreButton = new TaskDialogButton("Ignorer", true, true);
            page.Buttons.Add(ignoreButton);

            TaskDialog.ShowDialog(ErrorBox.page, TaskDialogStartupLocation.CenterScreen);
        }
    }
}
