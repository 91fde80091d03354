using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;
using Newtonsoft.Json.Linq;

namespace BKCommon
{
    /// <summary>The add-in's licence check: which functions the user center lets this user call.</summary>
    public static class Auth
    {
        // A function's name and the level the user has for it.
        public static Dictionary<string, int> Auths = new Dictionary<string, int>();

        /// <summary>
        /// Asks the user center, whose address is the setting BK_USER_CENTER (an environment
        /// variable with no default), for the user's permissions: a JSON object of a function's
        /// name and its level. Unset or unreachable, Auths stays empty.
        /// </summary>
        public static void getAuth()
        {
            string url = Environment.GetEnvironmentVariable("BK_USER_CENTER");
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            try
            {
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                JObject jobj = JObject.Parse(client.DownloadString(url));
                foreach (JProperty item in jobj.Properties())
                {
                    Auths[item.Name] = Conversions.ToInteger(item.Value.ToString());
                }
            }
            catch (WebException)
            {
            }
        }
    }
}
