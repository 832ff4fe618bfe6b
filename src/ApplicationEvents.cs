/*
 * Writes player preferences to the save file whenever Unity pauses, resumes or quits the
 * application.
 */
using UnityEngine;

public class ApplicationEvents : MonoBehaviour
{

    /// <summary>
    /// The pause flag is ignored, so resuming also triggers a write.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        Debug.Log("Application has been paused");
        DataManager.writePlayerPrefsToSavefile();
    }

    void OnApplicationQuit()
    {
        Debug.Log("Application has quit");
        DataManager.writePlayerPrefsToSavefile();
    }

}
