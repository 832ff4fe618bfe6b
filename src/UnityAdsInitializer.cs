/*
 * Starts the Unity Ads engine once on Start with the serialized Android game ID and test-mode
 * flag, skipping platforms without ad support or an engine that is already initialized.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsInitializer : MonoBehaviour
{
    [SerializeField]
    private bool testMode = false;

    [SerializeField]
    private string androidGameId = "YOUR_ANDROID_GAME_ID";

    // Use this for initialization
    void Start()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Debug.Log("Initialize Ads Engine");
            Advertisement.Initialize(androidGameId, testMode);
        }
    }
}
