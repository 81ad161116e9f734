// Stand-in for CefSharp, the embedded Chromium browser: only the types and members that GardeNia
// calls. It keeps what it is given (addresses, handlers, settings) and renders nothing.
using System;
using CefSharp.Enums;
using CefSharp.Wpf;

namespace CefSharp
{
    public interface IBrowser { }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IFrame
    {
        void ExecuteJavaScriptAsync(string code);
    }

    public interface IWebBrowser
    {
        string Address { get; }
        void Load(string url);
        void Stop();
    }

    public interface IMenuModel
    {
        bool Clear();
    }

    public interface IContextMenuParams { }

    public interface IRunContextMenuCallback { }

    public enum CefMenuCommand { NotFound = -1 }

    [Flags]
    public enum CefEventFlags { None = 0 }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public interface ISchemeHandlerFactory { }

    public class CefCustomScheme
    {
        public string SchemeName { get; set; } = "";
        public string DomainName { get; set; } = "";
        public ISchemeHandlerFactory? SchemeHandlerFactory { get; set; }
    }

    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        public object Message { get; }

        public JavascriptMessageReceivedEventArgs(object message)
        {
            Message = message;
        }
    }

    /// <summary>Global state of the stand-in: initialized once, with the settings it was given.</summary>
    public static class Cef
    {
        public static bool? IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            IsInitialized = true;
            return true;
        }

        public static ResultCode GetExitCode()
        {
            return ResultCode.NormalExit;
        }
    }

    public static class WebBrowserExtensions
    {
        /// <summary>Loads the HTML as a data: address, the form Chromium would be given.</summary>
        public static void LoadHtml(IWebBrowser browser, string html, bool base64Encode = false)
        {
            string data = base64Encode
                ? "base64," + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(html))
                : "," + Uri.EscapeDataString(html);
            browser.Load("data:text/html;charset=utf-8" + data);
        }
    }
}

namespace CefSharp.Enums
{
    public enum ResultCode
    {
        NormalExit = 0,
        NormalExitProcessNotified = 2
    }
}

namespace CefSharp.Handler
{
    public class RequestHandler
    {
        protected virtual bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            return false;
        }
    }
}

namespace CefSharp.SchemeHandler
{
    /// <summary>Serves the files of a folder under a host name of the application's own scheme.</summary>
    public class FolderSchemeHandlerFactory : ISchemeHandlerFactory
    {
        public string RootFolder { get; }
        public string HostName { get; }

        public FolderSchemeHandlerFactory(string rootFolder, string hostName)
        {
            RootFolder = rootFolder;
            HostName = hostName;
        }
    }
}

namespace CefSharp.BrowserSubprocess
{
    public static class SelfHost
    {
        /// <summary>Runs a browser subprocess; the stand-in never is one and answers -1.</summary>
        public static int Main(string[] args)
        {
            return -1;
        }
    }
}
