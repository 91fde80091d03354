using System.Collections.Generic;
using System.IO;

namespace BKCommon
{
    public static class IDCard
    {
        // The region table shipped in the add-in (region.txt): a province's 2-digit code or a
        // prefecture-level division's 4-digit code, a space, and its name. A municipality's
        // prefecture-level codes carry the municipality's own name.
        internal static readonly Dictionary<string, string> Regions = LoadRegions();

        private static Dictionary<string, string> LoadRegions()
        {
            Dictionary<string, string> regions = new Dictionary<string, string>();
            using (StreamReader reader = new StreamReader(typeof(IDCard).Assembly.GetManifestResourceStream("region.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split(' ');
                    regions.Add(parts[0], parts[1]);
                }
            }
            return regions;
        }

        /// <summary>
        /// Where an ID number was issued: the province of its first two digits and the prefecture
        /// of its first four, or "#VALUE!" when the number is missing, shorter than its 6-digit
        /// region code, or its code is not in the table.
        /// </summary>
        public static string GetAtt(string id)
        {
            if (id == null || id.Trim().Length < 6)
            {
                return "#VALUE!";
            }
            id = id.Trim();
            string province, city;
            if (!Regions.TryGetValue(id.Substring(0, 2), out province) || !Regions.TryGetValue(id.Substring(0, 4), out city))
            {
                return "#VALUE!";
            }
            // A municipality is its own prefecture, so its name is given once.
            if (province == city)
            {
                return province;
            }
            return province + city;
        }
    }
}
