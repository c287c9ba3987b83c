/*
 * Checks for a newer release by downloading the text at BetterWardsPlugin.ApiRepository and
 * comparing its tag_name value with a fixed version string.
 */
using HarmonyLib;
using System.Net;
using UnityEngine;

namespace BetterWards
{
    [HarmonyPatch]
    public class Settings
    {
        public static bool isNewVersionAvailable()
        {
            using WebClient webClient = new WebClient();
            webClient.Headers.Add("User-Agent: BetterWards");
            try
            {
                string data = webClient.DownloadString(BetterWardsPlugin.ApiRepository);
                // Takes the text between the first tag_name key and the next quote, removes every
                // v and turns dots into commas, so v1.5.3 becomes 1,5,3. Any failure in download
                // or parsing lands in the catch and returns false.
                BetterWardsPlugin.newestVersion = data.Split(new[] { "\"tag_name\":\"" }, System.StringSplitOptions.None)[1].Split(new[] { "\"" }, System.StringSplitOptions.None)[0].Replace("v", "").Replace(".", ",");
            }
            catch
            {
                Debug.LogError("BetterWards: Failed to get latest github release verion. Some error occured! Update check will be skipped!");
                BetterWardsPlugin.newestVersion = "Error getting latest.";
                return false;
            }
            if (BetterWardsPlugin.newestVersion == "1,5,3")
            {
                return false;
            }
            return true;
        }
    }
}
