// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: no ad is shown, and Show
// answers with the setting ADS_RESULT (Finished, Skipped or Failed; Finished by default).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public sealed class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("(Ads stand-in) initialized");
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            string setting = Environment.GetEnvironmentVariable("ADS_RESULT");
            ShowResult result = string.IsNullOrEmpty(setting) ? ShowResult.Finished : Enum.Parse<ShowResult>(setting);
            Debug.Log("(Ads stand-in) ad " + result);
            showOptions.resultCallback(result);
        }
    }
}
