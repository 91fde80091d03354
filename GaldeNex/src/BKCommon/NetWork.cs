using System.Collections.Generic;

namespace BKCommon
{
    public static class NetWork
    {
        // What may follow a prefecture-level division's short name (杭州 for 杭州市).
        private static readonly string[] Suffixes = { "", "市", "地区", "盟" };

        /// <summary>
        /// The province of the prefecture-level city named, with or without its suffix, from the
        /// region table; null when none fits.
        /// </summary>
        public static string GetCity(string name)
        {
            if (name == null || name.Trim().Length == 0)
            {
                return null;
            }
            name = name.Trim();
            foreach (KeyValuePair<string, string> region in IDCard.Regions)
            {
                if (region.Key.Length == 4 && region.Value.StartsWith(name))
                {
                    string suffix = region.Value.Substring(name.Length);
                    // An autonomous prefecture's short name leaves out its peoples too (延边 for 延边朝鲜族自治州).
                    if (System.Array.IndexOf(Suffixes, suffix) >= 0 || suffix.EndsWith("自治州"))
                    {
                        return IDCard.Regions[region.Key.Substring(0, 2)];
                    }
                }
            }
            return null;
        }
    }
}
