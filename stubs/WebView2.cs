// Stand-in for the Edge WebView2 control (a renderer that can't run here): a plain control whose core
// fetches a page over HTTP or file://, parses it with AngleSharp and raises NavigationCompleted; the
// DevTools protocol helper blocks URL patterns.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using AngleSharp;
using AngleSharp.Dom;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        public Core.CoreWebView2 CoreWebView2 { get; private set; }

        public Task EnsureCoreWebView2Async()
        {
            CoreWebView2 = CoreWebView2 ?? new Core.CoreWebView2();
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        internal string[] BlockedUrls = new string[0];

        /// <summary>The page of the last navigation; null when it failed.</summary>
        internal IDocument Document { get; private set; }

        public event EventHandler NavigationCompleted;

        public void Navigate(string uri)
        {
            _ = LoadAsync(new Uri(uri));
        }

        private async Task LoadAsync(Uri uri)
        {
            try
            {
                // Only the navigated address is checked, each '*' in a pattern matching any run of
                // characters; the real browser blocks every matching request the page makes.
                if (BlockedUrls.Any(pattern => pattern != "" && Regex.IsMatch(uri.AbsoluteUri, string.Join(".*", pattern.Split('*').Select(Regex.Escape)))))
                {
                    throw new WebException("Blocked by the client: " + uri);
                }
                // Only the HTML is fetched; unlike WebView2, no scripts, styles or images are
                // loaded.
                string html = await new WebClient { Encoding = Encoding.UTF8 }.DownloadStringTaskAsync(uri);
                Document = await BrowsingContext.New(Configuration.Default).OpenAsync(r => r.Content(html).Address(uri));
            }
            catch (WebException)
            {
                Document = null;
            }
            NavigationCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Web.WebView2.Core.DevToolsProtocolExtension
{
    public static class CoreWebView2Extensions
    {
        public static DevToolsProtocolHelper GetDevToolsProtocolHelper(this CoreWebView2 core) => new DevToolsProtocolHelper(core);
    }

    public class DevToolsProtocolHelper
    {
        public DevToolsProtocolHelper(CoreWebView2 core) => Network = new Network(core);

        public Network Network { get; }
    }

    public class Network
    {
        private readonly CoreWebView2 Core;

        public Network(CoreWebView2 core) => Core = core;

        public Task SetBlockedURLsAsync(string[] urls)
        {
            Core.BlockedUrls = urls;
            return Task.CompletedTask;
        }
    }
}
