using System;
using System.Text.RegularExpressions;
using System.Web;

namespace MVCLD.Helpers
{
    public static class Helpers
    {
        /// <summary>
        /// Turns [b], [i], [u], [url] and [url=...] into HTML. The text is HTML-encoded first, so
        /// markup the submitter typed is shown as text.
        /// </summary>
        public static string CovertBBCode(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            text = HttpUtility.HtmlEncode(text);
            foreach (string tag in new[] { "b", "i", "u" })
                text = Regex.Replace(text, @"\[" + tag + @"\](.*?)\[/" + tag + @"\]", "<" + tag + ">$1</" + tag + ">", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"\[url\](.*?)\[/url\]", "<a href=\"$1\">$1</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"\[url=(.*?)\](.*?)\[/url\]", "<a href=\"$1\">$2</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return text;
        }

        /// <summary>
        /// Strips quotes, statement separators and comment marks from a search string. Null stays
        /// null.
        /// </summary>
        public static string SQLInject(this string text)
        {
            if (text == null) return null;
            return Regex.Replace(text, @"['"";]|--|/\*|\*/", "").Trim();
        }
    }
}
