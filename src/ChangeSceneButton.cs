/*
 * Loads the scene named in TargetScene when the Button on the same GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChangeSceneButton : MonoBehaviour
{
    public string TargetScene;
    void Awake()
    {
        // Needs a Button component on this GameObject.
        GetComponent<Button>().onClick.AddListener(ChangeScene);
    }
    void ChangeScene()
    {
         SceneManager.LoadScene(TargetScene);
    }
    void Update()
    {

    }
}
