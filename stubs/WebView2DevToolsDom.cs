// Stand-in for WebView2.DevTools.Dom (not served): queries the page that the WebView2 stand-in holds and
// runs an element's script with Jint on its textContent, href, src and getAttribute.
using System;
using System.Threading.Tasks;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using Jint;
using Microsoft.Web.WebView2.Core;

namespace WebView2.DevTools.Dom
{
    public static class CoreWebView2Extensions
    {
        public static Task<WebView2DevToolsContext> CreateDevToolsContextAsync(this CoreWebView2 core) => Task.FromResult(new WebView2DevToolsContext(core));
    }

    public class WebView2DevToolsContext
    {
        private readonly CoreWebView2 Core;

        public WebView2DevToolsContext(CoreWebView2 core) => Core = core;

        public Task<T> QuerySelectorAsync<T>(string selector) where T : Element, new()
        {
            IElement node = Core.Document?.QuerySelector(selector);
            return Task.FromResult(node == null ? null : new T { Node = node });
        }

        public async Task<HtmlElement> WaitForSelectorAsync(string selector, int timeoutMs)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(timeoutMs); DateTime.Now < end; await Task.Delay(100))
            {
                HtmlElement element = await QuerySelectorAsync<HtmlElement>(selector);
                if (element != null) return element;
            }
            throw new TimeoutException($"Waiting for selector '{selector}' failed: timeout {timeoutMs}ms exceeded");
        }
    }

    public class Element
    {
        internal IElement Node;

        public Task<string> GetAttributeAsync(string name) => Task.FromResult(Node.GetAttribute(name));

        /// <summary>
        /// Does nothing here, while the library scrolls the element into view.
        /// </summary>
        public Task ScrollIntoViewIfNeededAsync() => Task.CompletedTask;

        public Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
        {
            var engine = new Engine()
                .SetValue("textContent", Node.TextContent)
                .SetValue("href", (Node as IHtmlAnchorElement)?.Href)
                .SetValue("src", (Node as IHtmlImageElement)?.Source)
                .SetValue("getAttribute", new Func<string, string>(Node.GetAttribute));
            // The script sees only these four members rather than the live element, and args is
            // ignored, unlike the library.
            object result = engine.Evaluate($"({script})({{ textContent, href, src, getAttribute }})").ToObject();
            return Task.FromResult((T)Convert.ChangeType(result, typeof(T)));
        }
    }

    public class HtmlElement : Element { }
}
