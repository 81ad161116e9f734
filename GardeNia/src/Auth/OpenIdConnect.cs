/*
 * Runs an interactive OAuth 2.0 authorization-code login with PKCE for a desktop client. Login
 * picks a free loopback port, starts an HttpListener on it, checks that the authorization URL
 * answers 200, opens it in the browser and waits for the single redirect carrying code and state.
 * After answering the browser with a small HTML page it checks the state and calls
 * PerformCodeExchange, which posts the code and verifier to the token endpoint and passes the
 * tokens to MainHandler.Client.setRefreshScheduler. Client id and endpoint URLs are read when an
 * instance is created, so MainHandler must be configured first.
 */
using GardeNia;
using GardeNia.Api;
using GardeNia.Exception;
using GardeNia.Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace GardeNia.Auth
{
    class OpenIdConnect
    {
        string clientID = MainHandler.ClientId;
        const string clientSecret = "";

        string authorizationEndpoint = MainHandler.AuthorityUrl + Resources.Api_Endpoint_OpenId_Authorization;
        string tokenEndpoint = MainHandler.AuthorityUrl + Resources.Api_Endpoint_OpenId_Token;
        string userInfoEndpoint = MainHandler.AuthorityUrl + Resources.Api_Endpoint_OpenId_UserInfo;

        /// <summary>
        /// Binding to port 0 lets the operating system pick a free port. The port is released on
        /// Stop, so another process can take it before HttpListener binds it.
        /// </summary>
        public static int GetRandomUnusedPort()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public async Task<Dictionary<string, string>> Login()
        {
            // 32 random bytes give 43 characters: 44 base64 characters with the single "=" padding
            // stripped.
            var state = randomDataBase64url(32);
            var code_verifier = randomDataBase64url(32);
            // The S256 challenge is base64url of SHA-256 over the verifier; the verifier itself is
            // sent only in the code exchange.
            var code_challenge = base64urlencodeNoPadding(sha256(code_verifier));
            const string code_challenge_method = "S256";

            string redirectURI = $"http://{IPAddress.Loopback}:{GetRandomUnusedPort()}/";
            Trace.WriteLine("redirect URI: " + redirectURI);

            var http = new HttpListener();
            http.Prefixes.Add(redirectURI);

            Trace.WriteLine("Listening..");
            http.Start();

            // Only the redirect URI is escaped; state and challenge are base64url and contain no
            // characters that need escaping.
            string authorizationRequest = $"{authorizationEndpoint}?response_type=code&scope={Globals.Args.Scope}&redirect_uri={Uri.EscapeDataString(redirectURI)}&client_id={clientID}&state={state}&code_challenge={code_challenge}&code_challenge_method={code_challenge_method}&prompt=select_account";

            // CheckUrl throws HttpRequestFailedException on any status other than 200, so login
            // stops before the browser is opened.
            await CheckUrl(authorizationRequest);

            Tools.OpenUrl(authorizationRequest);

            // Waits for exactly one request, and whatever arrives first on the port is treated as
            // the redirect.
            HttpListenerContext context = await http.GetContextAsync();

            HttpListenerResponse response = context.Response;

            foreach (string query in context.Request.QueryString.Keys)
            {
                Trace.WriteLine(query.ToString());
            }

            bool cancelled = false;

            // A denial is recognized only by this exact error and description pair; Login then
            // returns an empty dictionary instead of throwing.
            if (context.Request.QueryString.Get("error") == "access_denied" && context.Request.QueryString.Get("error_description") == "The user denied access to your application")
            {
                cancelled = true;
                Trace.WriteLine("OAuth access denied. User probably pushed the close button.");
            }

            if (!cancelled && context.Request.QueryString.Get("error") != null)
            {
                Trace.WriteLine($"OAuth authorization error: {context.Request.QueryString.Get("error")}.");
                throw new System.Exception($"OAuth authorization error: {context.Request.QueryString.Get("error")}.");
            }

            if (!cancelled)
            {
                // Both code and state must be present; a missing one throws after the browser
                // request has been read but before it is answered.
                if (context.Request.QueryString.Get("code") == null
                    || context.Request.QueryString.Get("state") == null)
                {
                    Trace.WriteLine("Malformed authorization response. " + context.Request.QueryString);
                    throw new System.Exception("Malformed authorization response. " + context.Request.QueryString);
                }
            }

            // The page redirects immediately through a zero-second meta refresh, to the success
            // page or, on cancel, to an empty URL.
            var htmlResponse = GenerateHtmlResponse("https://portal.example/openid/v1/success", 5000);
            if (cancelled)
            {
                htmlResponse = GenerateHtmlResponse("", 100);
            }
            byte[] buffer = Encoding.UTF8.GetBytes(htmlResponse);
            response.ContentLength64 = buffer.Length;
            var responseOutput = response.OutputStream;

            // The write is not awaited: the continuation keeps the stream open ten seconds, then
            // closes it and stops the listener, while Login goes on with the state check and token
            // exchange.
            responseOutput.WriteAsync(buffer, 0, buffer.Length).ContinueWith(task =>
            {
                System.Threading.Thread.Sleep(10000);
                responseOutput.Close();
                http.Stop();
                Trace.WriteLine("HTTP server stopped.");
            });


            if (cancelled)
            {
                return new Dictionary<string, string>();
            }

            string code = context.Request.QueryString.Get("code");
            string incoming_state = context.Request.QueryString.Get("state");

            // A state mismatch throws after the browser has already been answered, so the user
            // sees the success page either way.
            if (incoming_state != state)
            {
                Trace.WriteLine($"Received request with invalid state ({incoming_state})");
                throw new System.Exception($"Received request with invalid state ({incoming_state})");
            }
            Trace.WriteLine("Authorization code received.");
            return await PerformCodeExchange(code, code_verifier, redirectURI);
        }

        private string GenerateHtmlResponse(string url, int timeout)
        {
            return $"<html><head><meta http-equiv='refresh' content='0;url={url}'></head><body>Vous pouvez fermer cette page.</body></html>";
        }

        /// <summary>
        /// Returns true only for 200; any other final status throws with the response body.
        /// HttpClient follows redirects by default, so the status checked is that of the last
        /// response.
        /// </summary>
        async Task<bool> CheckUrl(string url)
        {
            Trace.WriteLine("[ INFO ] Checking " + url);
            HttpStatusCode resultCode;
            string resultContent;
            
            using (var client = new HttpClient())
            {
                using (var response = await client.GetAsync(url))
                {
                    resultCode = response.StatusCode;
                    resultContent = await response.Content.ReadAsStringAsync();
                }
            }

            if (resultCode == HttpStatusCode.OK)
            {
                return true;
            }
            Trace.WriteLine("[ ERROR] Check failed.");
            throw new HttpRequestFailedException(resultCode, resultContent);

        }

        /// <summary>
        /// EnsureSuccessStatusCode throws HttpRequestException on a non-2xx reply; it reaches the
        /// caller because the handler below handles WebException only.
        /// </summary>
        async Task<Dictionary<string, string>> PerformCodeExchange(string code, string code_verifier, string redirectURI)
        {
            Trace.WriteLine("Exchanging code for tokens...");

            // builds the  request
            var parameters = new Dictionary<string, string>
                {
                    { "code", code },
                    { "redirect_uri", redirectURI },
                    { "client_id", clientID },
                    { "code_verifier", code_verifier },
                    { "grant_type", "authorization_code" }
                };

            using var client = new HttpClient();

            // HttpRequestHeader.ContentType.ToString() yields the enum name "ContentType", so
            // these go out as custom headers; the form's real Content-Type comes from
            // FormUrlEncodedContent.
            using var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Post,
                RequestUri = new Uri(tokenEndpoint),
                Headers =
                    {
                        { HttpRequestHeader.ContentType.ToString(), "application/x-www-form-urlencoded" },
                        { HttpRequestHeader.Accept.ToString(), "*/*" }
                    },
                Content = new FormUrlEncodedContent(parameters)
            };

            try
            {
                Trace.WriteLine(tokenEndpoint);
                using (var response = await client.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    string responseText = await response.Content.ReadAsStringAsync();

                    var tokens = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseText) ?? throw new System.Exception("Could no deserialize authentication code exchange response");
                    // Indexing throws KeyNotFoundException when access_token or refresh_token is
                    // absent, so a reply must hold both to get past this point.
                    var access_token = tokens["access_token"];

                    var refresh_token = tokens["refresh_token"];

                    // Tokens reach the refresh scheduler before they are returned to Login.
                    MainHandler.Client.setRefreshScheduler(tokens);

                    Trace.WriteLine("Refresh token received.");
                    return tokens;
                }
            }
            catch (WebException ex)
            {
                // For a protocol error with an HTTP response, the status and body are traced
                // before the exception is rethrown; other WebExceptions are rethrown directly.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse? response = ex.Response as HttpWebResponse;
                    if (response != null)
                    {
                        Trace.WriteLine("HTTP: " + response.StatusCode);
                        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            Trace.WriteLine(reader.ReadToEnd());
                            throw ex;
                        }
                    }
                }
                throw ex;
            }
           
        }

        /// <summary>
        /// Traces the userinfo reply. Being async void, it cannot be awaited and its exceptions are
        /// not observed by a caller.
        /// </summary>
        async void userinfoCall(string access_token)
        {
            Trace.WriteLine("Making API Call to Userinfo...");

            var client = new HttpClient();

            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(userInfoEndpoint),
                Headers =
                {
                    { HttpRequestHeader.Authorization.ToString(), "Bearer " + access_token },
                    { HttpRequestHeader.ContentType.ToString(), "application/x-www-form-urlencoded" },
                    { HttpRequestHeader.Accept.ToString(), "*/*" }
                }
            };
            var response = await client.SendAsync(request);
            try
            {
                response.EnsureSuccessStatusCode();
                Trace.WriteLine(await response.Content.ReadAsStringAsync());
            }
            finally
            {
                if (response != null) response.Dispose();
            }
        }



        /// <summary>
        /// Draws bytes from the system cryptographic generator and returns them base64url-encoded
        /// without padding.
        /// </summary>
        public static string randomDataBase64url(uint length)
        {
            using RandomNumberGenerator rng = RandomNumberGenerator.Create();
            byte[] bytes = new byte[length];
            rng.GetBytes(bytes);
            return base64urlencodeNoPadding(bytes);
        }

        /// <summary>
        /// Hashes the ASCII bytes; the base64url strings passed in contain only ASCII characters.
        /// </summary>
        public static byte[] sha256(string inputString)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(inputString);
            using SHA256Managed sha256 = new SHA256Managed();
            return sha256.ComputeHash(bytes);
        }

        public static string base64urlencodeNoPadding(byte[] buffer)
        {
            // Converts standard base64 to the unpadded URL-safe form, e.g. "a+b/c=" becomes
            // "a-b_c".
            string base64 = Convert.ToBase64String(buffer);

            // Converts base64 to base64url.
            base64 = base64.Replace("+", "-");
            base64 = base64.Replace("/", "_");
            // Strips padding.
            base64 = base64.Replace("=", "");

            return base64;
        }
    }
}
