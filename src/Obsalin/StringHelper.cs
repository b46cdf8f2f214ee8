using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Obsalin
{
    public static class StringHelper
    {
        /// <summary>
        /// Splits by a whole string, as newer frameworks do; net48 lacks this overload.
        /// </summary>
        public static string[] Split(this string text, string separator, StringSplitOptions options)
        {
            return text.Split(new[] { separator }, options);
        }

        /// <summary>
        /// Get the text between the first start mark and the end mark after it, or empty when a mark is missing.
        /// </summary>
        public static string GetBetween(string text, string start, string end)
        {
            return text.GetAfter(start).GetBefore(end);
        }

        /// <summary>
        /// Format a phone number with the country code of the format, dropping a leading 0 or country code.
        /// A number that starts with none of the listed initial digits gives empty; an empty format keeps the digits as they are.
        /// </summary>
        public static string FormatPhone(string phone, string format, string filterInitial)
        {
            string digits = phone.ExtractNumber();
            string code = (format ?? "").ExtractNumber();
            if (code == "") return digits;

            string rest = digits.StartsWith("0") ? digits.Substring(1)
                : digits.StartsWith(code) ? digits.Substring(code.Length) : digits;
            string[] initials = Regex.Split(filterInitial ?? "", @"\D+").Where(s => s != "").ToArray();
            if (initials.Length > 0 && !initials.Any(rest.StartsWith)) return "";
            return "+" + code + rest;
        }

        public static string ExtractNumber(this string text) => Regex.Replace(text, @"\D", "");

        public static string GetBefore(this string text, string mark)
        {
            int index = text.IndexOf(mark, StringComparison.Ordinal);
            return index < 0 ? "" : text.Substring(0, index);
        }

        public static string GetAfter(this string text, string mark)
        {
            int index = text.IndexOf(mark, StringComparison.Ordinal);
            return index < 0 ? "" : text.Substring(index + mark.Length);
        }

        public static string ReplaceByEmpty(this string text, string[] values)
        {
            return values.Aggregate(text, (result, value) => result.Replace(value, ""));
        }

        /// <summary>
        /// Encrypt with the RSA key of the named key container.
        /// </summary>
        public static string EncryptRSA(this string text, string key)
        {
            using (var rsa = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = key }))
            {
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), false));
            }
        }

        public static string DecryptRSA(this string text, string key)
        {
            using (var rsa = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = key }))
            {
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), false));
            }
        }
    }

    public static class StringEx
    {
        /// <summary>
        /// Get the last part of the text split by the separator.
        /// </summary>
        public static string SplitLast(string text, string separator, bool removeEmpty)
        {
            return text.Split(separator, removeEmpty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None).LastOrDefault() ?? "";
        }
    }
}
