using System;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public static class DriverExtensions
    {
        /// <summary>
        /// Find the first element of the selector; when safe, a bad selector gives null instead of an exception.
        /// </summary>
        public static async Task<HtmlElement> FindElementSafe(this WebView2DevToolsContext driver, string selector, bool isSafe)
        {
            try
            {
                return await driver.QuerySelectorAsync<HtmlElement>(selector);
            }
            catch (Exception) when (isSafe)
            {
                return null;
            }
        }

        /// <summary>
        /// Wait for an element of the selector; when safe, a bad selector or the timeout gives null instead of an exception.
        /// </summary>
        public static async Task<HtmlElement> WaitElementSafe(this WebView2DevToolsContext driver, string selector, bool isSafe, int timeoutMs)
        {
            try
            {
                return await driver.WaitForSelectorAsync(selector, timeoutMs);
            }
            catch (Exception) when (isSafe)
            {
                return null;
            }
        }
    }
}
