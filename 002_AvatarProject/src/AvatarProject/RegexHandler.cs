using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AvatarProject
{
    /// <summary>
    /// Input checks of the profile pages.
    /// </summary>
    public static class RegexHandler
    {
        public static bool IsStartWithSpace(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^\s");
        }

        /// <summary>A real calendar date written yyyyMMdd, e.g. "19990305" (not "19990230").</summary>
        public static bool IsDateTime(string date)
        {
            DateTime result;
            return !string.IsNullOrEmpty(date) && Regex.IsMatch(date, @"^\d{8}$")
                && DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        }
    }
}
