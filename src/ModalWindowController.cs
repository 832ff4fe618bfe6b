using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ModalWindowController : MonoBehaviour
{
    //Static singleton instance
    //Add an accessor to this singleton so it's protected
    private static ModalWindowController modalWindow;
    public static ModalWindowController instance
    {
        get
        {
            // Logs but still returns null, so callers fail when the scene has no window.
            if(modalWindow == null)
            {
                Debug.LogError("No instance of ModalWindow found.");
            }
            return modalWindow;
        }
    }

    //Defining public container which contains all modalWindow items
    public Canvas modalWindowContainer;

    //These are the text modal windows
    public GameObject title;
    public GameObject lineOne;
    public GameObject lineTwo;

    //Settings panel
    public GameObject settingsPanel;

    //These are the buttons
    public Button confirmButton;
    public Button adButton;
    public Button CancelButton;
    //This is the lock and unlock input events
    public EmptyDelegate LockInput;
    public EmptyDelegate UnlockInput;
    public PlayerHand hand;

    // *********** INITIALIZATION *************

    void Awake(){
      // The first window to wake becomes the instance; later ones log and stay unused.
      if (modalWindow == null) {
        modalWindow = this;
      } else {
        Debug.Log("Multiple instances of ModalWindow were found.");
      }
    }

    // Use this for initialization
    void Start()
    {
        // Starts hidden, which also raises UnlockInput once.
        hide();
    }


    // ************* MODAL WINDOW TEXT ****************

    public void setTitleText(string text)
    {
        title.GetComponent<Text>().text = text;
    }

    public void setLineOne(string text)
    {
        lineOne.GetComponent<Text>().text = text;
    }

    public void setLineTwo(string text)
    {
        lineTwo.GetComponent<Text>().text = text;
    }

    // ********** MODAL WINDOW CALLBACKS **********
    public void setOnConfirmClickCallback(UnityEngine.Events.UnityAction callback)
    {
        //Remove the previous listeners so only the callback we just received is assigned
        confirmButton.onClick.RemoveAllListeners();

        //Add the specified callback for the button
        confirmButton.onClick.AddListener(callback);
        //Add hide to the specified callback for the button
        confirmButton.onClick.AddListener(delegate { hide(); });
    }

    public void setOnCancelClickCallback(UnityEngine.Events.UnityAction callback)
    {
        // Clearing first keeps earlier windows' callbacks from firing again on reuse.
        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(callback);
        // Hide is added after the callback, so the callback runs while the window is still open.
        CancelButton.onClick.AddListener(delegate { hide(); });
    }

    public void setOnAdClickCallback(UnityEngine.Events.UnityAction callback)
    {
        adButton.onClick.RemoveAllListeners();
        adButton.onClick.AddListener(callback);
        adButton.onClick.AddListener(delegate { hide(); });
    }

    // ************* MODAL WINDOW BEHAVIOR **********
    public void show()
    {
        // The container's parent is toggled, so the whole window hierarchy shows and hides
        // together.
        modalWindowContainer.transform.parent.gameObject.SetActive(true);

        //Disable input from player
        if(LockInput != null) {
          // Input lock handlers are optional; nothing happens when none are assigned.
          LockInput();
        }
    }

    public void hide()
    {
        modalWindowContainer.transform.parent.gameObject.SetActive(false);

        //Enable back input from player
        if(UnlockInput != null) {
          UnlockInput();
        }
    }

    //*************** ON CLICK FUNCTIONS *************
    public void ExitToMainMenu()
    {
        SceneManager.LoadScene("Start");
    }



    // *************** BUTTON FUNCTIONS *************
    public void showAdButton()
    {
        adButton.gameObject.SetActive(true);
    }

    public void hideAdButton()
    {
        adButton.gameObject.SetActive(false);
    }

    public void showCancelButton()
    {
        CancelButton.gameObject.SetActive(true);
    }

    public void hideCancelButton()
    {
        CancelButton.gameObject.SetActive(false);
    }

    public void showSettingsPanel()
    {
        settingsPanel.gameObject.SetActive(true);
    }

    public void hideSettingsPanel()
    {
        settingsPanel.gameObject.SetActive(false);
    }

    // ************** LINE TEXT FUNCTIONS *************
    public void hideLines()
    {
        lineOne.gameObject.SetActive(false);
        lineTwo.gameObject.SetActive(false);
    }

    public void showLines()
    {
        lineOne.gameObject.SetActive(true);
        lineTwo.gameObject.SetActive(true);
    }

    // ************* WINDOW FUNCTIONS *************
    public void ShowExitConfirmWindow()
    {
        //We need to create handlers for the callbacks

        //Exit callback - for the confirm button
        UnityEngine.Events.UnityAction exitHandler = ExitToMainMenu;
        //Cancel callback - for the cancel button
        UnityEngine.Events.UnityAction cancelHandler = hide;

        //Show the cancel button
        showCancelButton();

        //Hide the advertisement button
        hideAdButton();

        //Hide settings panel
        hideSettingsPanel();

        //Set specific text for Exit confirm
        setTitleText("Exit");
        setLineOne("Are you sure?");
        // Line two is cleared so text from an earlier window is not left showing.
        setLineTwo(string.Empty);

        //Show the lines
        showLines();

        //Set the callbacks for the buttons
        setOnConfirmClickCallback(exitHandler);
        setOnCancelClickCallback(cancelHandler);

        //Show the window
        show();
    }

    public void ShowSettingsWindow()
    {
        setTitleText("Settings");

        hideCancelButton();
        hideAdButton();
        showSettingsPanel();
        hideLines();

        // An empty callback still adds hide, so confirm just closes settings.
        setOnConfirmClickCallback(delegate { });
        show();
    }

    //Show the victory window at the end of each battle
    public void ShowVictoryWindow(string goldDropped, string currentGold, UnityEngine.Events.UnityAction confirmCallback)
    {
        setTitleText("Victory!!");
        setLineOne("You won " + goldDropped + " Gold");
        setLineTwo("You have " + currentGold + " Gold");
        setOnConfirmClickCallback(confirmCallback);

        hideAdButton();
        hideCancelButton();
        hideSettingsPanel();
        showLines();
        show();
    }

    //Show the defeat window at the end of the game
    public void ShowDefeatWindow(string currentGold, string maxLevel, UnityEngine.Events.UnityAction confirmCallback, UnityEngine.Events.UnityAction adCallback, bool playerAlreadyRevived)
    {
        //Set the callbacks
        setOnConfirmClickCallback(confirmCallback);

        setTitleText("You've Lost!!");
        setLineOne("You have " + currentGold + " Gold");
        setLineTwo("You have reached level " + maxLevel);

        hideCancelButton();
        hideSettingsPanel();
        showLines();

        if(playerAlreadyRevived)
        {
            hideAdButton();
        }else
        {
            showAdButton();
            // Set only when shown, so a hidden ad button keeps its old listener but can't be
            // clicked.
            setOnAdClickCallback(adCallback);
        }
        show();
    }
}
