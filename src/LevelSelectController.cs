using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectController : MonoBehaviour
{
    public GameObject levelSelectPanel;
    public GameObject levelSelectButton;

    public static int levelSelected = 1;

    // Use this for initialization
    void Start()
    {
  
        instantiateLevelSelectButtons();      
    }

    private void instantiateLevelSelectButtons()
    {
        int playerLevel = ProvisionManager.getPlayerLevel();

        int i = 0; //iterator

        // Levels offered are 1, 11, 21 and so on, each only once the player level reaches it.
        int cap = getLevelCap(i);

        while (cap <= playerLevel)
        {
            // Without this copy every listener would capture the same variable.
            int capToSet = cap; //create a local copy of the variable inside the loop so that
						  //each button callback keeps its own value

						  //Instantiate the button
			GameObject buttonGameObject = Instantiate(levelSelectButton, Vector3.zero, Quaternion.identity);
						  
						  //Set the button text to the level corresponding to this key
            buttonGameObject .GetComponentInChildren<Text>().text = "Level " + getLevelCap(i).ToString();

						  //Set this button as a child of the scrollview container panel
            buttonGameObject.transform.SetParent (levelSelectPanel.transform,false);

						  //Set the button callback to select level
            buttonGameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                levelSelected = capToSet;
                SceneManager.LoadScene("ProtoFight");
            });
            i++;
            cap = getLevelCap(i);
        }
    }

    private int getLevelCap(int key)
    {
        return key * 10 + 1;
    }
}
