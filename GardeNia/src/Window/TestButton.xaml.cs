/*
 * Runs an OAuth authorization code sign-in with PKCE from a WPF control and reports each step in a
 * text box. A click creates a random state and code verifier, opens the authorization URL with a
 * loopback redirect, and waits for one request on a local HttpListener. It validates the error,
 * code and state query values, then hands the code to performCodeExchange. That method posts the
 * code with the verifier to the token endpoint, reads access_token, and passes it to userinfoCall,
 * which sends it as a bearer token and traces the returned body.
 */
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace GardeNia.Window
{
    /// <summary>
    /// Logique d'interaction pour TestButton.xaml
    /// </summary>
    public partial class TestButton : UserControl
    {
        /// <summary>
        /// Sent in both the authorization query and the token form, so the two requests identify
        /// the same client.
        /// </summary>
        private string clientID = "YOUR_CLIENT_ID";
        private const string clientSecret = "";
        private const string authorizationEndpoint = "https://sandbox.identity-provider.example/openid/v1/authorize";
        private const string tokenEndpoint = "https://sandbox.identity-provider.example/openid/v1/token";
        private const string userInfoEndpoint = "https://sandbox.identity-provider.example/openid/v1/userinfo";

        public TestButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binding to port 0 makes the OS choose a free loopback port; the listener is stopped
        /// right away so HttpListener can bind that port next.
        /// </summary>
        public static int GetRandomUnusedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);

            listener.Start();

            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            return port;
        }

        private async void button_Click(object sender, RoutedEventArgs e)
        {
            // 32 random bytes encode to 43 base64url characters: 44 base64 characters minus the
            // single '=' pad.
            string state = randomDataBase64url(32);
            string code_verifier = randomDataBase64url(32);
            // The challenge is the base64url SHA-256 of the verifier's ASCII bytes (a 32-byte hash
            // gives 43 characters). The token endpoint later receives the verifier, and "S256"
            // tells the server to repeat this hash and compare.
            string code_challenge = base64urlencodeNoPadding(sha256(code_verifier));
            string redirectURI = string.Format("http://{0}:{1}/", IPAddress.Loopback, GetRandomUnusedPort());

            output("redirect URI: " + redirectURI);

            HttpListener http = new HttpListener();

            // HttpListener prefixes must end with "/", which the redirect URI format supplies;
            // listening starts before the browser opens so the redirect cannot arrive first.
            http.Prefixes.Add(redirectURI);

            output("Listening..");
            http.Start();

            // Only the redirect URI is escaped; state and challenge are base64url, whose
            // characters need no escaping in a query.
            string authorizationRequest = string.Format("{0}?response_type=code&scope=openid%20collaborator&redirect_uri={1}&client_id={2}&state={3}&code_challenge={4}&code_challenge_method={5}",
                authorizationEndpoint,
                Uri.EscapeDataString(redirectURI),
                clientID,
                state,
                code_challenge,
                "S256");

            GardeNia.Tools.OpenUrl(authorizationRequest);

            // Awaits the first request on the listener, keeping the UI thread free; only that
            // single request is handled.
            var context = await http.GetContextAsync();
            HttpListenerResponse response = context.Response;


            // This page is sent for every callback, including error and bad-state ones, because it
            // is written before the query is checked.
            string responseString = "<html><head><meta http-equiv='refresh' content='10;url=https://google.com'></head><body>Please return to the app.</body></html>";
            var buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
            response.ContentLength64 = buffer.Length;
            var responseOutput = response.OutputStream;
            // The write is not awaited; its continuation closes the stream and stops the listener
            // while the query checks below run.
            responseOutput.WriteAsync(buffer, 0, buffer.Length).ContinueWith((task) =>
            {
                responseOutput.Close();
                http.Stop();
                System.Diagnostics.Trace.WriteLine("HTTP server stopped.");
            });


            // Checks for errors.
            if (context.Request.QueryString.Get("error") != null)
            {
                // An error response carries no code, so it is checked before the code and state.
                output(String.Format("OAuth authorization error: {0}.", context.Request.QueryString.Get("error")));
                return;
            }
            if (context.Request.QueryString.Get("code") == null
                || context.Request.QueryString.Get("state") == null)
            {
                output("Malformed authorization response. " + context.Request.QueryString);
                return;
            }

            // extracts the code
            var code = context.Request.QueryString.Get("code");
            var incoming_state = context.Request.QueryString.Get("state");

            // Compares the receieved state to the expected value, to ensure that
            // this app made the request which resulted in authorization.
            if (incoming_state != state)
            {
                output(String.Format("Received request with invalid state ({0})", incoming_state));
                return;
            }
            output("Authorization code: " + code);



            // Not awaited; the click handler returns while the exchange continues and reports
            // through output.
            performCodeExchange(code, code_verifier, redirectURI);

        }

        /// <summary>
        /// The redirect URI must equal the one sent in the authorization request, and the verifier
        /// must hash to the challenge sent there.
        /// </summary>
        private async void performCodeExchange(string code, string code_verifier, string redirectURI)
        {
            output("Exchanging code for tokens...");

            // builds the  request
            var values = new Dictionary<string, string>
            {
                {"code", code },
                {"redirect_uri", redirectURI},
                {"client_id", clientID},
                {"code_verifier", code_verifier},
                {"scope", "" },
                {"grant_type", "authorization_code" },
            };

            using var httpClient = new HttpClient();

            using var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Post,
                RequestUri = new Uri(tokenEndpoint),
                Headers =
                    {
                        { HttpRequestHeader.ContentType.ToString(), "application/x-www-form-urlencoded" },
                        { HttpRequestHeader.Accept.ToString(), "*/*" },
                    },
                Content = new FormUrlEncodedContent(values),
            };

            try
            {
                // sends the request
                System.Diagnostics.Trace.WriteLine(tokenEndpoint);
                using (var response = await httpClient.SendAsync(request))
                {
                    // A non-2xx status throws HttpRequestException, handled by the first catch
                    // below.
                    response.EnsureSuccessStatusCode();

                    // If the body has no access_token, the indexer throws KeyNotFoundException,
                    // which neither catch clause handles.
                    var tokens = JsonConvert.DeserializeObject<Dictionary<string, string>>(await response.Content.ReadAsStringAsync());

                    // Get access token
                    string access_token = tokens["access_token"];

                    await userinfoCall(access_token);
                }
            } catch (HttpRequestException ex)
            {
                // StatusCode is nullable and prints empty when no response was received.
                output("HTTP: " + ex.StatusCode + " " + ex.Message);
            } catch (WebException ex)
            {
                // Only protocol errors carry a response, so only they print its status and body.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    var resp = ex.Response as HttpWebResponse;
                    if (resp != null)
                    {
                        output("HTTP: " + resp.StatusCode);

                        using (var reader = new StreamReader(resp.GetResponseStream()))
                        {
                            var text = await reader.ReadToEndAsync();
                            output(text);
                        }
                    }
                }
            }

            
        }

        private async Task userinfoCall(string access_token)
        {
            output("Making API Call to Userinfo...");

            using var httpClient = new HttpClient();

            using var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(userInfoEndpoint),
                Headers =
                    {
                        { HttpRequestHeader.ContentType.ToString(), "application/x-www-form-urlencoded" },
                        { HttpRequestHeader.Accept.ToString(), "*/*" },
                    },
            };
            // Adds the header as "Bearer" followed by the access token.
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", access_token);

            // A non-success status throws inside the try; the finally still disposes the response,
            // and the exception reaches performCodeExchange's catch.
            var response = await httpClient.SendAsync(request);
            try
            {
                response.EnsureSuccessStatusCode();
                System.Diagnostics.Trace.WriteLine(await response.Content.ReadAsStringAsync());
            }
            finally
            {
                if (response != null)
                {
                    response.Dispose();
                }
            }
        }



        /// <summary>
        /// Writes to textBoxOutput, so it must run on the UI thread; the awaits above resume there
        /// because they capture the WPF context.
        /// </summary>
        public void output(string output)
        {
            this.textBoxOutput.Text = this.textBoxOutput.Text + output + Environment.NewLine;
            System.Diagnostics.Trace.WriteLine(output);
        }


        /// <summary>
        /// Returns length random bytes from the cryptographic generator as unpadded base64url, e.g.
        /// 32 bytes give 43 characters.
        /// </summary>
        public static string randomDataBase64url(uint length)
        {
            using RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            byte[] bytes = new byte[length];
            rng.GetBytes(bytes);
            return base64urlencodeNoPadding(bytes);
        }

        public static byte[] sha256(string inputString)
        {
            // ASCII is enough because the verifier is base64url text.
            byte[] bytes = Encoding.ASCII.GetBytes(inputString);
            using SHA256Managed sha256 = new SHA256Managed();
            return sha256.ComputeHash(bytes);
        }

        /// <summary>
        /// Example: bytes FB FF give base64 "+/8=", which becomes "-_8" after the two swaps and the
        /// pad removal.
        /// </summary>
        public static string base64urlencodeNoPadding(byte[] buffer)
        {
            string base64 = Convert.ToBase64String(buffer);

            // Converts base64 to base64url.
            base64 = base64.Replace("+", "-");
            base64 = base64.Replace("/", "_");
            // Strips padding.
            base64 = base64.Replace("=", "");

            return base64;
        }


        // for test purpose only
        private async void button_Click2(object sender, RoutedEventArgs e)
        {
            // An exception thrown in an async void handler is raised on the dispatcher rather than
            // returned to the caller.
            throw new System.Exception("erreur click");
        }
    }
}
