using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BKCommon
{
    public static class BKRegex
    {
        /// <summary>
        /// The matches of rule in text, or with group 1 each match's first capture group. Index n
        /// (from 1) gives the n-th result and 0 all of them joined with ","; "" when there is no
        /// such result.
        /// </summary>
        public static string RegexString(string text, string rule, int group, int index)
        {
            List<string> results = new List<string>();
            foreach (Match match in Regex.Matches(text, rule))
            {
                results.Add(group == 1 ? match.Groups[1].Value : match.Value);
            }
            if (index == 0)
            {
                return string.Join(",", results);
            }
            if (index < 0 || index > results.Count)
            {
                return "";
            }
            return results[index - 1];
        }

        public static string RegexReplace(string text, string rule, string replacement)
        {
            return Regex.Replace(text, rule, replacement);
        }
    }
}
