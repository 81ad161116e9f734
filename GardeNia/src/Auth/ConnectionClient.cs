/*
 * Runs an OpenID Connect sign-in whose redirect returns through a custom URL scheme and a named
 * pipe, and keeps the access token fresh. GetStateAsync prepares the login state, registers the
 * URL scheme and builds a CallbackManager keyed on that state. GetResultAsync then reads the raw
 * callback from the pipe and has OidcClient validate it against the same state. Each successful
 * login or refresh stores the access token in MainHandler and the refresh token in the registry,
 * and installs a scheduler that calls GetRefresh.
 */
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient.Results;
using GardeNia;
using GardeNia.Logging;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient.Infrastructure;
using GardeNia.Registry;
using Microsoft.Extensions.Logging;
using static System.Net.Mime.MediaTypeNames;
using MessageBox = System.Windows.MessageBox;

namespace GardeNia.Auth
{
    public sealed class ConnectionClient
    {
        readonly bool _debug;
        private CallbackManager _callbackManager;
        private OidcClient _client;
        private OidcClientOptions _options;
        private string _receivingPipeResult;
        private AuthorizeState _state;
        /// <summary>
        /// Only one refresh timer is held; the previous one is disposed before a new one is
        /// assigned.
        /// </summary>
        private Scheduler<RefreshTokenResult>? _scheduler;
        private string idToken;
        public ConnectionClient()
        { 
            _receivingPipeResult = null;
            _debug = Globals.Debug;
            
            InitOidcClient();
        }
        

        public void Disconnect()
        {
            MainHandler.Disconnect();
        }

        /// <summary>
        /// Exchanges the stored refresh token for new tokens, blocking on the result. An empty
        /// stored token returns a result carrying only an error message, without contacting the
        /// authority. On success the method schedules itself again, so refreshes chain until one
        /// fails.
        /// </summary>
        public RefreshTokenResult GetRefresh()
        {
            string refreshToken = Globals.Registry.Get(RegKey.Refresh_Token);

            if(refreshToken == "")
            {

                RefreshTokenResult r = new RefreshTokenResult();
                r.Error = "Refresh token is empty";
                return r;
            }
            RefreshTokenResult result = _client.RefreshTokenAsync(refreshToken).Result;


            if (!result.IsError)
            {
                MainHandler.AccessToken = result.AccessToken;


                Globals.Registry.Set(RegKey.Refresh_Token, result.RefreshToken);

                // Milliseconds until expiry, shortened by the forecast resource so the refresh
                // runs early: a token expiring in 3600 s with a forecast of 60000 gives 3,540,000
                // ms. Convert.ToInt32 rounds the double and throws if the delay exceeds the int
                // range.
                double delta = result.AccessTokenExpiration.ToUniversalTime().Subtract(DateTimeOffset.Now.ToUniversalTime()).TotalMilliseconds;

                _scheduler?.Dispose();
                _scheduler = new Scheduler<RefreshTokenResult>(
                                                                    Convert.ToInt32(delta - int.Parse(Resources.App_Token_Refresh_Forecast_Time)),
                                                                    GetRefresh
                                                                );
            }

            return result;

        }

        public async Task<LoginResult> GetResultAsync(bool openBrowser = false)
        {
            await GetStateAsync();
            if (openBrowser)
            {
                Trace.WriteLine("[ INFO ] Loading connection page " + _state.StartUrl);
                // The standard prompt=select_account parameter makes the identity provider ask
                // which account to use.
                Tools.OpenUrl(_state.StartUrl + "&prompt=select_account");
            }

            // Start listening for response on receiving pipe
            _receivingPipeResult = _callbackManager.OpenReceivingPipe().Result;
            Trace.WriteLine(_receivingPipeResult);
            // The pipe text is handed over as the raw redirect response and checked against the
            // state from GetStateAsync, the same state that named the pipe.
            var loginResult = _client.ProcessResponseAsync(_receivingPipeResult, _state).Result;


            if (!loginResult.IsError)
            {
                MainHandler.AccessToken = loginResult.AccessToken;


                Globals.Registry.Set(RegKey.Refresh_Token, loginResult.RefreshToken);
                double delta = loginResult.AccessTokenExpiration.ToUniversalTime().Subtract(DateTimeOffset.Now.ToUniversalTime()).TotalMilliseconds;

                _scheduler?.Dispose();
                _scheduler = new Scheduler<RefreshTokenResult>(
                    Convert.ToInt32(delta - int.Parse(Resources.App_Token_Refresh_Forecast_Time)),
                    GetRefresh);


                Globals.NotifyIcon.Main.HideBrowser();
                
                idToken = loginResult.IdentityToken;
                Trace.WriteLine("[ INFO ] Identity token received");
                
            } else
            {
                Globals.NotifyIcon.ShowNotification(Status.ConnectionFailed);
                        
                
            }


            return loginResult;

        }

        /// <summary>
        /// Unlike the other schedulers, this delay is expires_in seconds times 1000 with no
        /// forecast subtracted, so "3600" gives 3,600,000 ms. A missing key or a non-numeric value
        /// throws.
        /// </summary>
        public void setRefreshScheduler(Dictionary<string, string> loginResult)
        {
            _scheduler?.Dispose();
            _scheduler = new Scheduler<RefreshTokenResult>(int.Parse(loginResult["expires_in"]) * 1000, GetRefresh);
        }

        public async Task<AuthorizeState> GetStateAsync()
        {
            InitDebugger();

            Trace.WriteLine("[ INFO ] Redirection URI : " + _client.Options.RedirectUri);
            Trace.WriteLine("[ INFO ] Client Id : " + _client.Options.ClientId);
            Trace.WriteLine("[ INFO ] Authority : " + _client.Options.Authority);
            Trace.WriteLine("[ INFO ] Scope : " + _client.Options.Scope);
            AuthorizeState state = await _client.PrepareLoginAsync();

            _state = state;
            Trace.WriteLine("[ INFO ] State : " + _state.State);

            // The URL scheme is registered before the CallbackManager is created, and the pipe
            // name includes the state, so each login attempt listens on its own pipe.
            CreateUrlProtocolEndpoint(Globals.Args.ProtocolUrl);
            _callbackManager = new CallbackManager(Globals.Args.ProtocolUrl, CancellationToken.None, _state.State);

            return _state;

        }

        /// <summary>
        /// Writes the keys of a URL scheme: a default value "URL:&lt;protocol&gt;", an empty "URL
        /// Protocol" value, an icon taken from the executable at index 1, and an open command that
        /// runs the executable with the invoked URL as its quoted argument.
        /// </summary>
        private void CreateUrlProtocolEndpoint(string name)
        {
            LogHandler.Log("[ CONN ] Creating URL Protocol Endpoint");


            string rootKey = Globals.DefaultRegKeys["Class_Path"] + name;
            string currentPath = System.IO.Path.GetDirectoryName(Tools.GetExePath())!;
            Trace.WriteLine("[ CONN ] URL Protocol Endpoint executable : " + currentPath);
            string friendlyName = System.AppDomain.CurrentDomain.FriendlyName;
            Trace.WriteLine($"[ CONN ] Writing URL Protocol into {Globals.Registry.RootKey}\\{rootKey}...");
            currentPath = currentPath + @"\" + friendlyName + ".exe";

            Globals.Registry.EnsureKeyExists(rootKey, "URL:" + Globals.Args.ProtocolUrl, true);
            Globals.Registry.SetValue(rootKey, "URL Protocol", string.Empty);
            Globals.Registry.EnsureKeyExists(rootKey + "/DefaultIcon", currentPath + ",1");
            Globals.Registry.EnsureKeyExists(rootKey + "/shell/open/command", $"\"{currentPath}\" \"%1\"");

        }
        private void InitDebugger()
        {
            if (_debug)
            {
            }
        }

        private void InitOidcClient()
        {
            // The redirect URI uses the protocol name that CreateUrlProtocolEndpoint registers, so
            // the redirect to <protocol>://callback runs the registered command. A null scope
            // becomes empty.
            _options = new OidcClientOptions
            {
                Authority = MainHandler.AuthorityUrl,
                ClientId = MainHandler.ClientId,
                RedirectUri = Globals.Args.ProtocolUrl + "://callback",
                Scope = Globals.Args.Scope ?? ""
            };

            if (_debug)
            {
                Serilog.Core.Logger logger = new LoggerConfiguration()
                    .MinimumLevel.Verbose()
                    .Enrich.FromLogContext()
                    .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level}] {SourceContext}{NewLine}{Message}{NewLine}{Exception}{NewLine}")
                    .CreateLogger();
                // In debug mode OidcClient's own logging goes to the console at verbose level
                // through Serilog.
                _options.LoggerFactory.AddSerilog(logger);
            }


            _client = new OidcClient(_options);
        }

    }
}
