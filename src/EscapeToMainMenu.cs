using UnityEngine;
using UnityEngine.SceneManagement;

/*
This script is in charge of responding to the Android escape button
when it is found in the scene where it is attached to.
*/

public class EscapeToMainMenu : MonoBehaviour
{
    public EmptyDelegate OnLeave;

    public EscapeToMainMenu()
    {

    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GoToTitle();
        }
    }

    /// <summary>
    /// A listener set on OnLeave takes the place of the default move to the Start scene.
    /// </summary>
    public void GoToTitle()
    {
        if (OnLeave != null) {
            OnLeave();
        } else {
            SceneManager.LoadScene("Start");
        }

    }

}
