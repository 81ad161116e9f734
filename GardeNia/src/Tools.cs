using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;

namespace GardeNia
{
    public static class Tools
    {
        private const int WTSUserName = 5;
        private const int WTSDomainName = 7;

        [DllImport("Wtsapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool WTSQuerySessionInformation(IntPtr server, int sessionId, int infoClass, out IntPtr buffer, out int bytesReturned);

        [DllImport("Wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr memory);

        /// <summary>
        /// Opens the URL in the user's default browser.
        /// </summary>
        public static void OpenUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        /// <summary>
        /// True when the process runs elevated.
        /// </summary>
        public static bool IsAdministrator()
        {
            using var identity = WindowsIdentity.GetCurrent();
            return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// SID of the user logged on to this process's session, who may not be the elevated account
        /// that runs the process.
        /// </summary>
        public static string GetLogonUserSID()
        {
            int sessionId = Process.GetCurrentProcess().SessionId;
            var account = new NTAccount(GetSessionInformation(sessionId, WTSDomainName), GetSessionInformation(sessionId, WTSUserName));
            return account.Translate(typeof(SecurityIdentifier)).Value;
        }

        private static string GetSessionInformation(int sessionId, int infoClass)
        {
            if (!WTSQuerySessionInformation(IntPtr.Zero, sessionId, infoClass, out IntPtr buffer, out _))
            {
                throw new System.Exception("Could not read the logged on user of the session.");
            }
            try
            {
                return Marshal.PtrToStringUni(buffer) ?? "";
            }
            finally
            {
                WTSFreeMemory(buffer);
            }
        }

        /// <summary>
        /// Path of the entry assembly: the .exe, or the .dll when started through dotnet.
        /// </summary>
        public static string GetExePath()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;
        }

        /// <summary>
        /// Reads "true" or "false" in any case, as the registry and the resources store them.
        /// </summary>
        public static bool ParseStringToBool(string value)
        {
            return bool.TryParse(value, out bool result) && result;
        }

        /// <summary>
        /// Gives the next name of a file: a.pdf, then a (1).pdf, then a (2).pdf.
        /// </summary>
        public static string IncrementFileName(string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            Match match = Regex.Match(name, @"^(.*) \(([0-9]+)\)$");

            if (match.Success)
            {
                return $"{match.Groups[1].Value} ({int.Parse(match.Groups[2].Value) + 1}){extension}";
            }
            return $"{name} (1){extension}";
        }

        public static string RemoveDiacritics(string text)
        {
            var builder = new StringBuilder();
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(c);
                }
            }
            return builder.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// The date as yyyy-MM-dd, which names the daily log file.
        /// </summary>
        public static string GetNormalizedDateString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static BitmapSource CreateBitmapSourceFromBitmap(System.Drawing.Bitmap bitmap)
        {
            using var stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0;

            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = stream;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
