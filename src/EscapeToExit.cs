/*
 * When Escape is released, saves current progress to the local save file, then quits.
 */
using UnityEngine;

public class EscapeToExit : MonoBehaviour
{
    public EscapeToExit()
    {

    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            DataManager.writePlayerPrefsToSavefile();
            Application.Quit();
        }
    }
}
