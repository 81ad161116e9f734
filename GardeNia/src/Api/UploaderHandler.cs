/*
 * Queues file paths and uploads them one at a time. Each upload is retried with growing delays,
 * and each outcome is recorded as an HTML entry. Add appends a path under FifoLock. If the caller
 * can take UploadLock without waiting, it drains the queue on its own thread; other callers only
 * enqueue. UploadFIFO moves the queue into fifoToUpload, uploads each path and backs up those that
 * succeed, repeating until nothing new has arrived before it releases UploadLock. TestFile asks
 * the server about a file's status and retries when the call throws.
 */
using GardeNia.Exception;
using GardeNia.Logging;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace GardeNia.Api
{
    public class UploaderHandler
    {
        /// <summary>
        /// Paths waiting to be uploaded; written only while FifoLock is held.
        /// </summary>
        private List<string> fifo = new List<string>();
        /// <summary>
        /// The batch being uploaded, filled from fifo and emptied after each pass.
        /// </summary>
        private List<string> fifoToUpload = new List<string>();
        /// <summary>
        /// Held by the thread that is draining the queue; taken in Add and released only at the end
        /// of UploadFIFO.
        /// </summary>
        private Mutex UploadLock = new Mutex();
        private Mutex FifoLock = new Mutex();

        public void UploadFIFO()
        {
            Trace.WriteLine("[ INFO ] Uploading the FIFO");
            // Moving the items out under the lock lets Add keep appending to fifo while this batch
            // uploads.
            FifoLock.WaitOne();
            fifoToUpload.AddRange(fifo);
            fifo.Clear();
            FifoLock.ReleaseMutex();

            foreach (var item in fifoToUpload)
            {
                Trace.WriteLine("Uploading " + item);
                try
                {
                    // A 400 reply also makes Upload return true, so such files are backed up as
                    // well.
                    if (Upload(item))
                        FileManager.BackupHandler.Save(item);
                }
                catch (System.Exception e)
                {
                    // One failing file is logged and does not stop the rest of the batch.
                    LogHandler.Log("[ ERRO ] Could not upload file " + item + ". " + e.Message);
                }
            }

            fifoToUpload.Clear();

            // Files added during the batch are handled by recursing; UploadLock stays held across
            // the recursion and is released once, when the queue is empty.
            if (fifo.Count > 0)
                UploadFIFO();
            else
                UploadLock.ReleaseMutex();
        }

        public void Add(string file)
        {
            Trace.WriteLine("Adding " + file + " to FIFO");
            AddFileToFifo(file);
            // WaitOne(0) does not block: if another thread is draining, this file waits in fifo
            // for that thread's next pass.
            if (UploadLock.WaitOne(0))
                UploadFIFO();
        }

        private void AddFileToFifo(string file)
        {
            FifoLock.WaitOne();
            fifo.Add(file);
            FifoLock.ReleaseMutex();
        }

        private void NotifySuccess(Schema.Report docAdded, string path)
        {
            string txt = Path.GetFileName(path) + " " + GardeNia.Resources.Msg_Notify_Icon_Notification_Upload_Success;
            // Adds a line pointing to extra details when the report carries info or a warning.
            if (docAdded.Info != null || docAdded.Warning != null)
            {
                txt += "\n" + GardeNia.Resources.Msg_Notify_Icon_Notification_Additional_Informations;
            }
            Globals.NotifyIcon.ShowNotification(GardeNia.Resources.Msg_Notify_Icon_Notification_Upload_Success_Title, txt);
        }

        private bool Upload(string file)
        {
            PrintFifos();

            // The menu id is read from a side file named after the upload path plus the cache
            // extension.
            string menuTxtPath = file + Resources.App_Hub_Folder_Cache_Extension;
            string menuId = GetMenuId(menuTxtPath);

            return UploadWithRetry(file, menuId, 10);
        }

        public bool UploadWithRetry(string file, string menuId, int maxTry)
        {
            Schema.Report? report = null;
            var ret = false;

            // After failed attempt i the loop sleeps 2^i seconds. With maxTry 10, a file that
            // never uploads waits 1+2+...+512 = 1023 seconds, including a sleep after the last
            // try.
            for (int i = 0; i < maxTry && !ret; i++)
            {
                try
                {
                    report = Endpoints.AddDocument(file, menuId, false).Report;
                    MainHandler.HTMLBuilder.addEntry(report.HmsDate, report.Title, report.Date, report.Status, report.SpaceName, report.Destination, report.Size, report.Link.Url, report.Icon, report.Info, report.Warning);
                    ret = true;
                }
                catch (GardeNia.Exception.HttpRequestFailedException e)
                {
                    report = null;
                    // A 400 reply is final: the entry is built from the error's details with a
                    // not-loaded status and the loop stops. Report stays null, so no success
                    // notification is shown.
                    if (e.StatusCode == 400)
                    {
                        var array = (JArray)e.Description.Infos.Destination;
                        MainHandler.HTMLBuilder.addEntry(DateTime.UtcNow.ToString("yyyyMMddHHmmss"), Path.GetFileName(file), (string)e.Description.Infos.HmsDate, "Non chargé", (string)e.Description.Infos.SpaceName, array.ToObject<string[]>(), (int)e.Description.Infos.Size, (string)e.Description.Infos.Link.Url, (string)e.Description.Infos.Icon, "", (string)e.Description.ErrorDescription);
                        ret = true;
                    }
                    else
                    {
                        Thread.Sleep(Convert.ToInt32(Math.Pow(2, i)) * 1000);
                    }
                }
                catch
                {
                    Thread.Sleep(Convert.ToInt32(Math.Pow(2, i)) * 1000);
                }
            }
            if (!ret)
            {
                LogHandler.Log("[ ERRO ] Could not upload file " + file + ".");
                LogHandler.Log(LogReport.GetAllFileInfo(file));
                new LogReport(new System.Exception("Error. Could not upload file " + file)).Generate();
            }
            else
            {
                if (report != null)
                {
                    NotifySuccess(report, file);
                }
            }

            return ret;
        }

        public int TestFile(string file)
        {
            PrintFifos();

            string menuTxtPath = file + Resources.App_Hub_Folder_Cache_Extension;
            string menuId = GetMenuId(menuTxtPath);

            return TestFile(file, menuId);
        }

        public int TestFile(string file, string menuId, bool retryOnFailure = true)
        {
            try
            {
                HttpStatusCode code = Endpoints.DocumentExistInGMA(file, menuId);
                // Maps the HTTP status name to its numeric code; any status other than OK,
                // BadRequest or Conflict gives -1.
                switch (code.ToString().ToLower())
                {
                    case "ok":
                        Trace.WriteLine("ok");
                        return 200;
                    case "badrequest":
                        Trace.WriteLine("badrequest");
                        return 400;
                    case "conflict":
                        Trace.WriteLine("conflict");
                        return 409;
                    default:
                        return -1;
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine("[ WARN ] Check of the file " + file + " failed. retrying...");
                Trace.WriteLine($"[ ERRO ] {e}");
                // Retries pass false here, so only the outer call starts TestFileRetry and
                // failures inside retries surface as exceptions.
                if (!retryOnFailure) throw;
                return TestFileRetry(file, menuId, 10);
            }
        }

        /// <summary>
        /// Each level waits 2 seconds and tries once. Starting from 10, it tries at 10, 9, ..., 0,
        /// giving 11 more attempts, then writes a log report and rethrows the last exception.
        /// </summary>
        public int TestFileRetry(string file, string menuId, int numberRetryLeft)
        {
            Thread.Sleep(2000);
            try
            {
                return TestFile(file, menuId, false);
            }
            catch (System.Exception e)
            {
                if (numberRetryLeft == 0)
                {
                    var report = new LogReport(e);
                    report.Generate();
                    throw;
                }
                return TestFileRetry(file, menuId, numberRetryLeft - 1);
            }
        }

        private string GetMenuId(string file)
        {
            // Returns the whole file content unchanged, including any trailing newline.
            return File.ReadAllText(file);
        }

        private void PrintFifos()
        {
            // The lists are read without FifoLock, so a concurrent change can make enumeration
            // throw; the catch keeps diagnostic printing from interrupting an upload.
            try
            {
                Trace.WriteLine("### FIFO");
                foreach (var item in fifo)
                {
                    Console.Write(" | - ");
                    Trace.WriteLine(item);
                }

                Trace.WriteLine("### FIFO TO UPLOAD");
                foreach (var item in fifoToUpload)
                {
                    Console.Write(" | - ");
                    Trace.WriteLine(item);
                }
            }
            catch
            {
                Trace.WriteLine("[ WARN ] Could not print FIFO (concurrent access)");
            }

        }
    }
}
