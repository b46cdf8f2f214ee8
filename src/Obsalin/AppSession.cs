using System;
using System.Collections.Generic;
using System.Linq;

namespace Obsalin
{
    /// <summary>
    /// Code, Name and Cfg come only from the constructor, and every other field gets a fixed
    /// starting value there.
    /// </summary>
    public class AppSession
    {
        #region Properties
        /// <summary>
        /// Get or set the app code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Get or set the app name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set the platform or country code used by app.
        /// </summary>
        public string LastProcess { get; set; }

        /// <summary>
        /// Get or set session search keyword.
        /// </summary>
        public string SearchKeyword { get; set; }

        /// <summary>
        /// Get or set category or industry list.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Get or set the limit of targeted navigation pages.
        /// </summary>
        public int TargetLimit { get; set; }

        /// <summary>
        /// Get or set the value to debug.
        /// </summary>
        public bool IsDebug { get; set; }

        /// <summary>
        /// Get or set the value to Load Image.
        /// </summary>
        public bool IsLoadImage { get; set; }

        /// <summary>
        /// Get or set the value of the page number currently being reached or navigated to.
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Get or set the value of the number of scroll downs required for each page to fully scroll down to the bottom of the loaded data on page in browser of the app.
        /// </summary>
        public int ScrollKe { get; set; }

        /// <summary>
        /// Get or set a value indicating whether the session is still being processed.
        /// </summary>
        public bool IsProcessing { get; set; }

        /// <summary>
        /// Get or set a value indicating whether scrolling is stopped, leave false for default.
        /// </summary>
        public bool IsStopScroll { get; set; }

        /// <summary>
        /// Get or set all of the app configuration values.
        /// </summary>
        public AppSettings Cfg { get; set; }

        /// <summary>
        /// Get or set targets of search keywords and navigation pages.
        /// </summary>
        public List<LeadTarget> Targets { get; set; }

        /// <summary>
        /// Get or set all of the scraped data or waiting for to be saved.
        /// </summary>
        public List<Lead> Results { get; set; }

        /// <summary>
        /// Get or set all of the log messages.
        /// </summary>
        public List<Log> Logs { get; set; }

        /// <summary>
        /// Get or set all of the data IDs of today's existing data.
        /// </summary>
        public List<string> ListIds { get; set; }

        /// <summary>
        /// Get or set all of the data IDs of today's existing validated data string.
        /// </summary>
        public List<string> ListIdsStr { get; set; }

        /// <summary>
        /// Get or set the totals number of data inserted.
        /// </summary>
        public int JmlInsert { get; set; }

        /// <summary>
        /// Get or set the totals number of data updated.
        /// </summary>
        public int JmlUpdate { get; set; }

        /// <summary>
        /// Get or set the totals number of data ignored.
        /// </summary>
        public int JmlIgnored { get; set; }

        /// <summary>
        /// Get or set the datetime get updated.
        /// </summary>
        public DateTime LastUpdate { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the session object.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            // Text fields start as empty strings rather than null, so string operations on a new
            // session don't throw.
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            // The default cap is 10 navigation pages unless the caller sets another limit.
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            // Pages and scroll counts start at 1, not 0, so a fresh session begins on the first
            // page with a single scroll pass.
            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;

            Cfg = cfg;
            // Every collection starts empty rather than null, so callers can add to or count them
            // right after construction without null checks.
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            // The insert, update and ignored counters start at zero here, and nothing in this
            // class resets them again.
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            // Stored in UTC, so convert it to local time before showing it or comparing it with
            // local clock values.
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Refresh the session results data with recent data from scraping on website of an app.
        /// </summary>
        /// <param name="results">Parse or scraped data from pages on website.</param>
        /// <param name="logs">Getting targeted pages errors log.</param>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            // Replaces the list references rather than copying items, so the session shares the
            // caller's lists and later changes on either side show in both. A null argument is
            // stored as is and is not swapped for an empty list.
            Results = results;
            Logs = logs;
            // Only this method and the constructor set LastUpdate; changing Results or Logs
            // directly through their setters leaves the timestamp unchanged.
            LastUpdate = DateTime.UtcNow;
        }
    }
}
