/*
 * Creates any missing music, sfx or vibrate preference with the value 1, then sends a SoundManager
 * mute event for music or sfx stored as 0.
 */
using UnityEngine;

public static class CheckSettings
{
    //Make sure the settings exist in player preferences and apply the muted ones
    public static void checkSettingsInitialization()
    {
        Debug.Log("Checking Settings initialization");

        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 1);
        }
        if (!PlayerPrefs.HasKey("sfx"))
        {
            PlayerPrefs.SetInt("sfx", 1);
        }
        if (!PlayerPrefs.HasKey("vibrate"))
        {
            PlayerPrefs.SetInt("vibrate", 1);
        }

        // The defaults are written first, so on a fresh install every value is 1 and no mute event
        // is sent.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            SoundManager.sendEvent("music_mute");
        }
        if (PlayerPrefs.GetInt("sfx") == 0)
        {
            SoundManager.sendEvent("sounds_mute");
        }
    }
}
