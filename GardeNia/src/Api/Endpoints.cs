/*
 * Wraps the server's HTTP calls as static methods. Profile, GetHubs, AddDocument, the existence
 * check and Logout build a Request<T>: its path is resolved against MainHandler.AuthorityUrl, it
 * is sent with the current access token, and it returns the deserialized body or, for
 * Request<HttpStatusCode>, the raw status code. TestConnectionAsync and SendLogs use their own
 * HttpClient with a URL made of MainHandler.AuthorityUrl plus a resource path minus its first
 * character. Request-based calls throw NullAccessTokenException while no token is set and report
 * failures as exceptions, whereas TestConnectionAsync and SendLogs log and return false.
 */
using GardeNia.Exception;
using GardeNia.Logging;
using GardeNia.Schema;
using Newtonsoft.Json;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace GardeNia.Api
{
    public static class Endpoints
    {
        /// <summary>
        /// Request&lt;T&gt; throws on a non-success status and on a body that deserializes to null,
        /// so callers get a Profile or an exception, never null.
        /// </summary>
        public static Profile Profile()
        {
            var request = new Request<Profile>(HttpMethod.Get, Resources.Api_Endpoint_Profile, new Dictionary<string, string>
            {
                { "Accept", "application/json" }
            });
            return request.Get();
        }

        public static Hub GetHubs()
        {
            var request = new Request<Hub>(HttpMethod.Get, Resources.Api_Endpoint_Hub_Menus, new Dictionary<string, string>
            {
                { "Accept", "application/json" }
            });
            var response = request.Get();
            // The response is already deserialized when Dispose runs, so disposing here does not
            // affect the returned Hub.
            request.Dispose();
            return response;
        }

        /// <summary>
        /// Posts a description of one file to the menu's documents collection and traces the raw
        /// reply (printContent true). With testOnlyIfExist true the same request is sent with that
        /// flag in the body; only the log message differs here.
        /// </summary>
        public static DocumentToAddResponse AddDocument(string filePath, string menuId, bool testOnlyIfExist = false)
        {
            string requestUri = $"{Resources.Api_Endpoint_Hub_Menus}/{menuId}/documents";

            Trace.WriteLine(requestUri);

            // The body is always a JSON array, even for one document, e.g. [ { ... } ].
            var body = JsonConvert.SerializeObject(new[]
            {
                new DocumentToAddBodyWithoutAccounting(filePath, testOnlyIfExist),
            });

            var request = new Request<DocumentToAddResponse>(HttpMethod.Post, requestUri);
            var response = request.Get(body, true);
            if (!testOnlyIfExist)
            {
                LogHandler.Log($"[ INFO ] Document {filePath} has been sent with these infos:");
            }
            else
            {
                LogHandler.Log($"[ INFO ] Document {filePath} has been checked and doesn't exist on GMA.");
            }

            Trace.WriteLine($"[ INFO ] MenuId : {menuId}");

            response.Report.Print();
            return response;
        }

        /// <summary>
        /// Sends the same probe as AddDocument with the flag set, but asks Request for an
        /// HttpStatusCode, so SendRequest returns the status before any success check or JSON
        /// parsing: a 4xx or 5xx comes back as a value rather than an exception. Failures before or
        /// during sending, such as a missing token, are traced and rethrown.
        /// </summary>
        public static HttpStatusCode DocumentExistInGMA(string filePath, string menuId)
        {
            Trace.WriteLine("Testing document....");

            try
            {
#pragma warning disable CS8604 // Existence possible d'un argument de référence null.
                string requestUri = $"{Resources.Api_Endpoint_Hub_Menus}/{menuId}/documents";
#pragma warning restore CS8604 // Existence possible d'un argument de référence null.
                Trace.WriteLine(requestUri);
                var body = JsonConvert.SerializeObject(new[]
                {
                new DocumentToAddBodyWithoutAccounting(filePath, true),
                });
#pragma warning disable CS8604 // Existence possible d'un argument de référence null.
                var request = new Request<HttpStatusCode>(HttpMethod.Post, requestUri);
#pragma warning restore CS8604 // Existence possible d'un argument de référence null.
                return request.Get(body, true);
            }
            catch (System.Exception exception)
            {
                Trace.WriteLine($"[ ERRO ] Could not check if the document already exists : {filePath}");
                Trace.WriteLine($"[ ERRO ] {exception}");
                throw exception;
            }
        }

        /// <summary>
        /// Reachability check without authentication: success or 401 both count as true, since a
        /// 401 still proves the server answered. Any exception, such as a refused connection or
        /// name lookup failure, is logged and gives false.
        /// </summary>
        public async static Task<bool> TestConnectionAsync()
        {
            try
            {

                // Substring(1) drops the first character of the resource path, as Request.Uri does
                // with a leading slash, before joining it to the authority URL.
                string url = String.Concat(MainHandler.AuthorityUrl, Resources.Api_Endpoint_Test.Substring(1));
                using var httpClient = new HttpClient();

                using (var response = await httpClient.GetAsync(url))
                {
                    return response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.Unauthorized;
                }
            }
            catch (System.Exception ex)
            {
                LogHandler.Log(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The id token goes in as the id_token_hint query parameter. Request&lt;string&gt; parses
        /// the body as JSON, so the server must reply with a JSON string; other text surfaces as a
        /// JsonException from Request.
        /// </summary>
        public static string Logout(string idToken)
        {
            string apiPath = "/openid/v1/logout";
            string routePath = $"{Resources.Api_Endpoint_Hub_Menus}{apiPath}?id_token_hint={idToken}";
            var request = new Request<string>(HttpMethod.Get, routePath);
            string response = request.Get();
            Trace.WriteLine(response);
                return response;
        }

        /// <summary>
        /// Uploads a zip of the logs as multipart field "File" named logs.zip, with the access
        /// token appended as the last path segment. A LogReport is generated before zipping. The
        /// result is the Save flag of the JSON reply: a reply that deserializes to null returns
        /// false with no notification, and any exception shows the failure notification and returns
        /// false.
        /// </summary>
        public static bool SendLogs()
        {
            LogHandler.Log("[ INFO ] Sending logs...");
            try
            {
                string url = String.Concat(MainHandler.AuthorityUrl, Resources.Api_Endpoint_Client_Logs.Substring(1));

                // Ensures a single separator before the token, e.g. ".../logs" plus token T gives
                // ".../logs/T".
                if (!url.EndsWith("/"))
                {
                    url += "/";
                }

                url += MainHandler.AccessToken;

                new LogReport().Generate();

                using HttpClient httpClient = new HttpClient();

                using MemoryStream stream = LogHandler.LogToZip();

                // StreamContent reads from the current position, so the stream is rewound to send
                // the whole zip.
                stream.Seek(0, SeekOrigin.Begin);

                using var formData = new MultipartFormDataContent
                    {
                        { new StreamContent(stream), "File", "logs.zip" },
                    };
                // Blocks on .Result for both the send and the read; the HTTP status is not
                // checked, only whether the body deserializes into ClientLogs.
                string responseContent = httpClient.PostAsync(new Uri(url), formData).Result.Content.ReadAsStringAsync().Result;

                ClientLogs? clientLogs = JsonConvert.DeserializeObject<ClientLogs>(responseContent);

                if (clientLogs == null)
                {
                    return false;
                }

                stream.Flush();
                httpClient.Dispose();

                Console.WriteLine($"[ INFO ] Save value : {clientLogs.Save}");

                // Save decides both the notification shown and the return value.
                if (clientLogs.Save)
                {
                    Globals.NotifyIcon.ShowNotification(Resources.Msg_Notify_Icon_Client_Logs_Success_Title, Resources.Msg_Notify_Icon_Client_Logs_Success);
                    LogHandler.Log($"[ INFO ] Logs have been sent successfully.");
                }
                else
                {
                    Globals.NotifyIcon.ShowNotification(Resources.Msg_Notify_Icon_Client_Logs_Failed_Title, Resources.Msg_Notify_Icon_Client_Logs_Failed);
                    LogHandler.Log($"[ ERRO ] Logs could not be sent.");
                }
                return clientLogs.Save;
            }
            catch (System.Exception exception)
            {
                Globals.NotifyIcon.ShowNotification(Resources.Msg_Notify_Icon_Client_Logs_Failed_Title, Resources.Msg_Notify_Icon_Client_Logs_Failed);
                LogHandler.Log($"[ ERRO ] Logs could not be sent. {exception}");
                return false;
            }
        }
    }
}
