using Firebase.Auth;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class GameManager : MonoBehaviour
{

    public BattleManager battleManager;
    public DropManager dropManager;

    private EscapeToMainMenu escapeToMainMenu;

    // Use this for initialization
    void Start()
    {
        //Subscribe to the FinishBattle event
        battleManager.OnFinishBattle += OnFinishBattle;

        //In start we'll set to beginning values for the current battle
        initializeGame();

        //Also subscribe to the escapeToMainMenu script
        escapeToMainMenu = GetComponent<EscapeToMainMenu>();
        escapeToMainMenu.OnLeave += OnLeaveBattle;
    }

    void OnDestroy()
    {
        //Unsubscribe from the FinishBattle event
        battleManager.OnFinishBattle -= OnFinishBattle;
        escapeToMainMenu.OnLeave -= OnLeaveBattle;
    }

    /**
     * This Game Object cannot be a singleton because it must be 
     * attached to the level, but there will only be one of these
     * in each scene. These should be called only once on initialization
     **/
    private void initializeGame()
    {
        battleManager.player.initialize(true);
        battleManager.player.setHasBeenRevived(false);

        // The starting level comes from the button picked on the level select screen; it defaults
        // to 1 when that screen was skipped.
        battleManager.enemy.level = LevelSelectController.levelSelected;
        initializeEnemy();
    }

    /** 
     * These methods can be called multiple times throughout the game
     **/
    private void initializeBattle()
    {
        battleManager.player.initialize(false);
        initializeEnemy();
    }

    private void initializeEnemy()
    {
        // get random enemy
        ENEMY_TYPE enemyToChange = EnemyFactory.getRandomEnemy();
        // initialize enemy
        battleManager.enemy.initialize(enemyToChange);
    }

    //This method is used to revive the player at half health
    //Only used when the player watches an advertisement
    private void revivePlayer()
    {
        HealthManager h = battleManager.player.healthManager;
        // Passing false keeps the current initial health, so half of it is taken from the run's
        // maximum rather than a fresh upgrade value.
        battleManager.player.initialize(false);
        // Rounds down, e.g. an initial health of 75 revives with 37.
        h.currentHealth = Mathf.Floor(h.initialHealth * 0.5f);
        // Setting this flag hides the ad button on the next defeat window, which limits each run
        // to one revive.
        battleManager.player.setHasBeenRevived(true);
        // Makes the player the current character again so the battle continues with the player.
        battleManager.currentPlayer = battleManager.player;
    }

    // Here we choose what will happen in the game after a battle is over
    //     * If the player won
    //     *    - Collect the gold and start a new battle
    //     * If the player is lost
    //     *    - GAME OVER: Synchronize the data and go back to the main menu


    public void OnFinishBattle(Character winner)
    {
        Debug.Log("Battle has finished.");

        if (winner == battleManager.player)
        {
            //If we beat the first level, report to Google Play services


            if (Social.localUser.authenticated && battleManager.enemy.level == 1)
            {
                PlayGamesPlatform.Instance.ReportProgress(
                  "ACHIEVEMENT_FIRST_BLOOD_ID", 100.0f, (bool success) =>
                  {
                      Debug.Log("(Google Play Services) First Blood Achievement Unlocked: " + success);
                  });
            }

            //If the player won, increase the level
            battleManager.enemy.increaseLevel(1);

            //If this is the highest level the player has attained, update it
            if (battleManager.enemy.level > ProvisionManager.getPlayerLevel())
            {
                ProvisionManager.setPlayerLevel(battleManager.enemy.level);
            }

            //Create callback to player preferences
            UnityEngine.Events.UnityAction confirmHandler = delegate
            {
                // Saving runs only when the victory window is confirmed, so closing the app before
                // that loses this battle's level change on disk.
                DataManager.writePlayerPrefsToSavefile();
                initializeBattle();
            };

            //Add the gold corresponding to the level just defeated, show it on the victory window
            int goldDrop = dropManager.getGoldDropByLevel(battleManager.enemy.level - 1);

            // Gold is added right away, before the window is confirmed.
            ProvisionManager.addGold(goldDrop);

            ModalWindowController modalWindow = ModalWindowController.instance;
            modalWindow.ShowVictoryWindow(goldDrop.ToString(), ProvisionManager.getGold().ToString(), confirmHandler);

            //Enable player input to the card game after initializing the battle
            battleManager.enableCardGame();
        }
        else
        {
            Debug.Log("Player lost, bye bye!");
            //Update player level before I store it for the last time, so I can show it on the "You lost!" window
            if (ProvisionManager.getPlayerLevel() < battleManager.enemy.level)
            {
                ProvisionManager.setPlayerLevel(battleManager.enemy.level);
            }

            //Update leaderboard

            if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
            {
                // Post it to the leaderboard
                GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(battleManager.enemy.level,
                    "LEADERBOARD_HIGHEST_LEVEL_ID",
                    (bool success) =>
                    {
                        Debug.Log("(Google Play Services) Leaderboard update success: " + success);
                    });
            }

            //Otherwise, the player lost, and game should go back to Main Menu
            UnityEngine.Events.UnityAction confirmHandler = delegate
            {
                //Write new level in player preferences before synchronizong
                DataManager.writePlayerPrefsToSavefile();
                //Synchronize data so that player can see the stats updated
                DataManager.synchronizeData(delegate (DataStructures.PlayerStats playerStats)
                {
                    Debug.Log("Successfully Syncrhonized data after defeat.");
                });
                //Then go back to main menu
                SceneManager.LoadScene("Start");

            };

            //Create advertisement callback
            UnityEngine.Events.UnityAction adHandler = showAdvertisement;

            //Open the window
            ModalWindowController modalWindow = ModalWindowController.instance;
            modalWindow.ShowDefeatWindow(ProvisionManager.getGold().ToString(), battleManager.enemy.level.ToString(), confirmHandler, adHandler,
            battleManager.player.hasBeenRevived);
        }
    }

    public void OnLeaveBattle()
    {
        Debug.Log("**************LEAVING BATTLE: SAVE PLAYER STATS********************");
        DataStructures.PlayerStats playerStats = UpgradesStoreManager.getPlayerStats();
        // Stats are pushed before the confirm window opens, so they are sent even if the player
        // cancels and stays.
        DataManager.writePlayerStatsToFirebase(playerStats);

        //Show the window with the request to confirm
        ModalWindowController.instance.ShowExitConfirmWindow();
    }

    private void showAdvertisement()
    {
        ShowOptions showOptions = new ShowOptions();
        showOptions.resultCallback = handleShowResult;

        // A null placement asks Unity Ads for its default placement.
        Advertisement.Show(null, showOptions);
    }

    private void handleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                revivePlayer();
                break;
            case ShowResult.Skipped:
            // A skipped or failed ad ends the run: the save file is written, with no
            // synchronization.
            case ShowResult.Failed:
                Debug.LogWarning("Video was skipped.");
                DataManager.writePlayerPrefsToSavefile();
                SceneManager.LoadScene("Start");
                break;
        }
    }
}
