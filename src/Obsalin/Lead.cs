/*
 * LeadTarget names a page to visit by ExtId, URL and name; Lead extends it with every field read
 * from that page, and LeadResult gathers leads in the order they are added. Log holds one timed,
 * typed message.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class LeadTarget
    {
        public string ExtId { get; set; }
        public string Url { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A lead scraped from a target page; two leads with the same ExtId are the same lead.
    /// </summary>
    public class Lead : LeadTarget
    {
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string Username { get; set; }
        public string OpenHours { get; set; }
        public string Website { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Photo { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string Search { get; set; }
        public string Category { get; set; }

        /// <summary>
        /// 2 once the lead has been saved.
        /// </summary>
        public int Progres { get; set; }

        /// <summary>
        /// Identity rests on ExtId alone, so two leads that differ in every scraped field but share
        /// an ExtId count as one; two leads with null ExtId are also equal. GetHashCode follows the
        /// same rule, giving 0 for a null ExtId, so hashed collections agree with Equals.
        /// </summary>
        public override bool Equals(object obj) => obj is Lead lead && lead.ExtId == ExtId;

        public override int GetHashCode() => ExtId?.GetHashCode() ?? 0;
    }

    public class LeadResult
    {
        public List<Lead> Datas { get; } = new List<Lead>();

        /// <summary>
        /// Adds without checking for duplicates; callers test Datas with Equals first.
        /// </summary>
        public void AddData(Lead lead) => Datas.Add(lead);
    }

    public class Log
    {
        public DateTime Time { get; set; }
        public string Type { get; set; }
        public string Message { get; set; }
    }
}
