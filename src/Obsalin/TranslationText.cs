/*
 * Holds the texts the interface shows, each with an English default, read through
 * BaseConfig<TranslationText>.Current, as the start and options buttons and the scrape log do.
 * Replacing a default changes every place that reads that property.
 */
using Sunny.UI;

namespace Obsalin
{
    public class TranslationText : BaseConfig<TranslationText>
    {
        public string Start { get; set; } = "Start";
        public string Stop { get; set; } = "Stop";
        public string GetList { get; set; } = "Get list";
        public string GetDetail { get; set; } = "Get detail";
        public string DetailDataNotFound { get; set; } = "detail data not found";
        public string DuplicateData { get; set; } = "duplicate data";
        /// <summary>
        /// "{0}" is replaced with the tool name before the message is logged and shown, so "Tool"
        /// gives "Tool has completed.".
        /// </summary>
        public string Completed { get; set; } = "{0} has completed.";
        public string Options { get; set; } = "Options";
        public string Filters { get; set; } = "Filters";
        public string Login { get; set; } = "Login";
        public string Username { get; set; } = "Username";
        public string Password { get; set; } = "Password";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only data with a phone";
        public string Interval { get; set; } = "Interval";
        public string NextPage { get; set; } = "Next page";
        public string Seconds { get; set; } = "seconds";
        public string FilterBlockedUrls { get; set; } = "Blocked URLs";
        public string ResetDefault { get; set; } = "Reset default";
        public string PhoneInitial { get; set; } = "phone initial digits";
    }
}
