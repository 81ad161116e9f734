/*
 * Builds one authenticated HTTP request, sends it synchronously and converts the reply into T. The
 * constructor resolves the path through the Uri setter; Get or PostMultipartForm then call
 * InitRequest, which adds the bearer token, the caller's headers and an Accept header, and
 * SendRequest, which sends on a new HttpClient and blocks on the result. T selects the outcome:
 * HttpStatusCode returns the status as is, while any other type requires a success status and a
 * non-null JSON body.
 */
using GardeNia.Exception;
using GardeNia.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Diagnostics;

namespace GardeNia.Api
{
    public class Request<T> : IDisposable
    {
        private string _uri;

        public HttpMethod HttpMethod { get; set; }
        /// <summary>
        /// Reading Uri returns the full URL, so assigning Uri its own value would prefix the
        /// authority a second time.
        /// </summary>
        public string Uri
        {
            get
            {
                return _uri;
            }
            // Strips one leading slash and prefixes the authority, e.g. with AuthorityUrl "A/",
            // "/menus" becomes "A/menus". The authority is read at assignment, so later changes to
            // MainHandler.AuthorityUrl do not affect an existing Request.
            set
            {
                string _value = value;
                if (value.StartsWith("/"))
                {
                    _value = value.Substring(1, value.Length - 1);
                }
                _uri = MainHandler.AuthorityUrl + _value;
            }
        }
#pragma warning disable CS8618 // Un champ, non-nullable, doit contenir une valeur autre que Null lors de la fermeture du constructeur. Null est peut-être déclaré.
        public Dictionary<string, string> Headers { get; set; }
#pragma warning restore CS8618 // Un champ, non-nullable, doit contenir une valeur autre que Null lors de la fermeture du constructeur. Null est peut-être déclaré.
#pragma warning disable CS8618 // Un champ, non-nullable, doit contenir une valeur autre que Null lors de la fermeture du constructeur. Null est peut-être déclaré.
        public string Body { get; set; }
#pragma warning restore CS8618 // Un champ, non-nullable, doit contenir une valeur autre que Null lors de la fermeture du constructeur. Null est peut-être déclaré.

        /// <summary>
        /// Leaves HttpMethod, Uri and Headers unset; HttpMethod and Uri must be assigned before
        /// sending, while a null Headers is skipped by InitRequest.
        /// </summary>
        public Request() { }
        public Request(HttpMethod httpMethod, string uri, Dictionary<string, string>? headers = null)
        {
            HttpMethod = httpMethod;
            Uri = uri;
            Headers = headers ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Sends with whatever HttpMethod is set, not necessarily GET. A non-null body becomes
        /// UTF-8 JSON content and is kept in Body, so each call overwrites the previous one.
        /// </summary>
        public T Get(string? body = null, bool printContent = false)
        {
            Body = body;
            using (var request = InitRequest())
            {
                if (Body != null)
                {
                    request.Content = new StringContent(Body, Encoding.UTF8, "application/json");          
                    // StringContent would send "application/json; charset=utf-8"; replacing the
                    // header sends the bare media type.
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                }
                return SendRequest(request, printContent);
            }

        }

        /// <summary>
        /// The caller's content is used as is and disposed with the request message. Only MediaType
        /// is changed, so the boundary parameter that MultipartFormDataContent places in
        /// ContentType is kept.
        /// </summary>
        public T PostMultipartForm(MultipartFormDataContent? body = null)
        {
            Trace.WriteLine("Requesting " + Uri);

            using (var request = InitRequest())
            {
                if (body != null)
                {
                    request.Content = body;
                    request.Content.Headers.ContentType!.MediaType = "multipart/form-data";
                }
                return SendRequest(request, false);
            }
        }

        /// <summary>
        /// Throws NullAccessTokenException before building anything when the token is null or
        /// empty. Caller headers go through Headers.Add, which rejects content headers such as
        /// Content-Type, and the Accept added afterwards becomes a second value if the caller also
        /// supplied one.
        /// </summary>
        private HttpRequestMessage InitRequest()
        {
            var access_token = MainHandler.AccessToken;
            if (string.IsNullOrEmpty(access_token))
            {
                throw new NullAccessTokenException();
            }
            
            var request = new HttpRequestMessage(HttpMethod, Uri);

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", access_token);

            if (Headers != null) {
                foreach (var header in Headers)
                {
                    request.Headers.Add(header.Key, header.Value);
                }
            }

            request.Headers.Add("Accept", "application/json");

            return request;
        }

        private T SendRequest(HttpRequestMessage request, bool printContent = false)
        {
            Trace.WriteLine("sending request");
            using var httpClient = new HttpClient();
            var task = httpClient.SendAsync(request);
            using var response = task.Result;

            if (printContent)
            {
                Trace.WriteLine($"[ INFO ] Request Status Code : {response.StatusCode}");
                Trace.WriteLine("[ INFO ] Request result : " + response.Content.ReadAsStringAsync().Result);
            }

            // For Request<HttpStatusCode> the status is returned before the success check and body
            // read. The cast through object is needed because T is not known to be HttpStatusCode
            // at compile time.
            if (response.StatusCode.GetType() == typeof(T))
            {
                return (T)(object)response.StatusCode;
            }

            // Null JSON values leave the target's defaults in place and unknown JSON members are
            // ignored.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            // The error body is logged and parsed without a target type, then carried in
            // HttpRequestFailedException; a non-JSON error body makes that parse throw instead.
            if (!response.IsSuccessStatusCode)
            {
                LogHandler.Log($"[ ERROR] Request failed with code {response.StatusCode}");
                string error = response.Content.ReadAsStringAsync().Result;
                LogHandler.Log($"[ ERROR] {error}");
                throw new HttpRequestFailedException(response.StatusCode, JsonConvert.DeserializeObject(error, settings));
            }

            T? result;

            try
            {
                // An empty body or the literal null yields null and throws a plain Exception,
                // which the JsonException handler below does not catch.
                result = JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result, settings);
#pragma warning disable CS8604 // Existence possible d'un argument de référence null.
                if (result == null) {
                    throw new System.Exception("JSON deserialization error.");
                }
#pragma warning restore CS8604 // Existence possible d'un argument de référence null.
            }
            catch (JsonException e)
            {
                // Parse failures are written to a LogReport and rethrown as a new JsonException;
                // the original exception is kept only in the report.
                new LogReport(e).Generate();
                throw new JsonException();
            }

            return result;
        }

        /// <summary>
        /// Holds nothing to release: the HttpRequestMessage and HttpClient are disposed inside Get,
        /// PostMultipartForm and SendRequest.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
