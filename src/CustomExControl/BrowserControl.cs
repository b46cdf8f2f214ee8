using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core.DevToolsProtocolExtension;
using WebView2Control = Microsoft.Web.WebView2.WinForms.WebView2;

namespace CustomExControl
{
    /// <summary>
    /// The embedded browser of a form.
    /// </summary>
    public class BrowserControl : UserControl
    {
        public WebView2Control WebView { get; } = new WebView2Control { Dock = DockStyle.Fill };

        public BrowserControl()
        {
            Controls.Add(WebView);
        }

        public async Task StartAsync()
        {
            await WebView.EnsureCoreWebView2Async();
        }

        /// <summary>
        /// Block the requests to the given URLs.
        /// </summary>
        public async Task InitFilterUrl(string[] urls)
        {
            await WebView.CoreWebView2.GetDevToolsProtocolHelper().Network.SetBlockedURLsAsync(urls);
        }

        /// <summary>
        /// Navigate and return when the navigation completes or the timeout passes.
        /// </summary>
        public async Task NavigateAndWaitAsync(string url, int timeoutMs)
        {
            var completed = new TaskCompletionSource<bool>();
            EventHandler handler = (sender, e) => completed.TrySetResult(true);
            WebView.CoreWebView2.NavigationCompleted += handler;
            try
            {
                WebView.CoreWebView2.Navigate(url);
                await Task.WhenAny(completed.Task, Task.Delay(timeoutMs));
            }
            finally
            {
                WebView.CoreWebView2.NavigationCompleted -= handler;
            }
        }
    }
}
