using GardeNia.FileManager;
using System.Diagnostics;
using System.IO;

namespace GardeNia.Logging
{
    public static class LogHandler
    {
        private static Mutex WriterLock = new Mutex();
        private static StreamWriter? FS { get; set; }
        private static StreamWriter ActualFS
        {
            get
            {
                var path = GetFilePath();
                if (!File.Exists(path))
                    File.Create(path).Close();
                FS = File.AppendText(path);
                return FS;
            }
        }

        public static void Init()
        {
            System.IO.Directory.CreateDirectory(Path.Combine(AppData.RoamingPath, Resources.Log_Directory_Name));
        }

        private static string GetFilePath()
        {
            return Path.Combine(AppData.RoamingPath, Resources.Log_Directory_Name, GetFileName());
        }

        private static string GetFileName()
        {
            return GetFileName(DateTime.Now);
        }

        private static string GetFileName(DateTime d)
        {
            return $"{Tools.GetNormalizedDateString(d)}.{Resources.Log_File_Extension}";
        }

        public static void Add(string status, string message)
        {
            Thread.Sleep(100);
            var path = Path.Combine(AppData.RoamingPath, Resources.Log_Directory_Name);
            Directory.CreateDirectory(path);
            var filePathName = Path.Combine(path, GetFileName());
            if (!File.Exists(filePathName))
                File.Create(filePathName).Close();
            using (var fs = new StreamWriter(filePathName, true))
            {
                fs.WriteLine(GetLogMessage(status, message));
                fs.Close();
            }
        }

        public static void Log(string message)
        {
            WriterLock.WaitOne();
            try
            {
                if (message == "" || message == null)
                {
                    WriterLock.ReleaseMutex();
                    return;
                }
                DateTime n = DateTime.Now;
                string date = $"{n.Year:0000}/{n.Month:00}/{n.Day:00}-{n.Hour:00}:{n.Minute:00}:{n.Second:00}";
                ActualFS.WriteLine(date + " : " + message);
                Trace.WriteLine("(logged) " + message);
                FS.Close();
            }
            catch (System.Exception e)
            {
                Trace.WriteLine($"[ ERROR] {e.Message}");
                Trace.WriteLine($"[ INFO ] Retrying to write log... ");
                Task.Run(async () =>
                {
                    await Task.Delay(500);
                    Log(message);
                    Trace.WriteLine("FILEPATH");
                    Trace.WriteLine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                    Trace.WriteLine(Resources.App_Vendor);
                    Trace.WriteLine(Globals.Args.AppName);
                    Trace.WriteLine(AppData.RoamingPath);
                    Trace.WriteLine(Resources.Log_Directory_Name);
                    Trace.WriteLine(GetFileName(DateTime.Now));
                    Trace.WriteLine(GetFilePath());
                }

                );

            }
            WriterLock.ReleaseMutex();
        }

        public static void Log(System.Exception e)
        {
            Log(e.Message);
            Log(e.StackTrace);
        }

        private static string GetLogMessage(string status, string message)
        {
            var date = DateTime.Now;
            var format = "00";

            return $"[ {status} ] {date.Hour.ToString(format)}:{date.Minute.ToString(format)}:{date.Second.ToString(format)} - {message}";
        }

        public static string[] GetAllLogs()
        {
            var path = Path.Combine(AppData.RoamingPath, Resources.Log_Directory_Name);
            List<string> logsFullPath = new();
            foreach (string filePath in Directory.GetFiles(path))
            {
                if (filePath.EndsWith($".{Resources.Log_File_Extension}"))
                {
                    logsFullPath.Add(filePath);
                }
            }
            return logsFullPath.ToArray();
        }

        public static MemoryStream LogToZip()
        {
            var path = Path.Combine(AppData.RoamingPath, Resources.Log_Directory_Name);
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                zip.AddFiles(GetAllLogs(), @"\");

                var ms = new MemoryStream();
                zip.Save(ms);
                return ms;
            }
        }
    }
}
