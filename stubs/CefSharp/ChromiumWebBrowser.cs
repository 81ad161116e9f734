// Stand-in for CefSharp.Wpf, the WPF control of the embedded Chromium browser: it keeps the address
// it is told to load and its handlers, and renders nothing.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using CefSharp.Handler;

namespace CefSharp.Wpf
{
    public class CefSettings
    {
        public string CachePath { get; set; } = "";
        public string RootCachePath { get; set; } = "";
        public string BrowserSubprocessPath { get; set; } = "";
        public List<CefCustomScheme> CefCustomSchemes { get; } = new();

        public void RegisterScheme(CefCustomScheme scheme)
        {
            CefCustomSchemes.Add(scheme);
        }
    }

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly Frame mainFrame = new();

        public string Address { get; private set; } = "";
        public bool IsLoading { get; private set; }
        public RequestHandler? RequestHandler { get; set; }
        public IContextMenuHandler? MenuHandler { get; set; }
#pragma warning disable CS0067 // raised by pages, which the stand-in does not render
        public event EventHandler<JavascriptMessageReceivedEventArgs>? JavascriptMessageReceived;
#pragma warning restore CS0067

        public void Load(string url)
        {
            Address = url;
        }

        public void Stop()
        {
            IsLoading = false;
        }

        public IFrame GetMainFrame()
        {
            return mainFrame;
        }

        public void ShowDevTools() { }

        private class Frame : IFrame
        {
            public void ExecuteJavaScriptAsync(string code) { }
        }
    }
}
