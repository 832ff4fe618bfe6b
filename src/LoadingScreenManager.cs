/*
 * Runs the loading scene. It applies the settings, starts Google Play sign-in, and then polls each
 * frame until sign-in settles. After a successful sign-in it connects to Firebase and then syncs,
 * merges or fetches the player stats, depending on whether the store and the database were
 * initialized. If sign-in or the connection fails, it reads the local save file instead. Each
 * branch loads the stats into PlayerPrefs and ends in finishLoading, which loads the Start scene.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
    private bool firebaseConnectStarted;

    // Use this for initialization
    void Start()
    {
        CheckSettings.checkSettingsInitialization();
        GooglePlaySession.initialize();
    }

    // Update is called once per frame
    void Update()
    {
        //Once Google Play Services is done, connect to firebase only once
        if (GooglePlaySession.isInitialized() && !firebaseConnectStarted)
        {
            // This is set before the sign-in call, because isInitialized stays true on later
            // frames and would otherwise start another Firebase sign-in on each one.
            firebaseConnectStarted = true;

            // isInitialized is also true after a failed sign-in, so success and failure are
            // separated here.
            if (!GooglePlaySession.signInFailed())
            {
                Debug.Log("*** CONNECTED TO FIREBASE ***");
                DataManager.signInToFirebase(GooglePlaySession.idToken,
                    PlayGamesPlatform.Instance.localUser.id.ToString(),
                    PlayGamesPlatform.Instance.GetUserEmail().ToString(),
                    onFirebaseConnectionSuccess,
                    onFirebaseConnectionError);
            }
            else
            {
                onGooglePlayServicesConnectError();
            }
        }
    }

    private void onGooglePlayServicesConnectError()
    {
        Debug.Log("**** Google Play Services Connection Failed ****");
        // Without Google Play sign-in, the local save file is the only source of stats.
        DataStructures.PlayerStats playerStats = DataManager.readPlayerStatsFromSavefile();
        dumpToPlayerPrefs(playerStats);
        finishLoading();
    }

    private void onFirebaseConnectionSuccess()
    {
        // When both flags are set, the stats were merged on an earlier launch, so a plain
        // synchronization supplies them.
        if (UpgradesStoreManager.storeHasBeenInitialized() && DataManager.databaseHasBeenInitialized())
        {
            Debug.Log("Store has been initialized, and database has already been synchronized");
            DataManager.synchronizeData(delegate (DataStructures.PlayerStats playerStats)
            {
                Debug.Log("**** DATA SYNC FINISHED: DUMPING TO PLAYER PREFS ******");
                Debug.Log("PLayer stats to dump: " + playerStats.ToString());
                dumpToPlayerPrefs(playerStats);
                finishLoading();
            });
        }
        else if (UpgradesStoreManager.storeHasBeenInitialized() && !DataManager.databaseHasBeenInitialized())
        {
            Debug.Log("Store has been initialized, but database syncrhonization never happened");
            DataManager.mergeData(delegate (DataStructures.PlayerStats playerStats)
            {
                DataManager.writePlayerStatsToSavefile(playerStats);
                dumpToPlayerPrefs(playerStats);
                DataManager.setDatabaseInitialized();
                finishLoading();
            });
        }
        else
        {
            Debug.Log("*** App is not initialized, so try to fetch data from Firebase ***");
            DataManager.readPlayerStatsFromFirebase(delegate (DataStructures.PlayerStats playerStats)
            {
                DataManager.writePlayerStatsToSavefile(playerStats);
                dumpToPlayerPrefs(playerStats);
                DataManager.setDatabaseInitialized();
                finishLoading();
            }, delegate
            {
                Debug.Log("*** Could not read data from firebase while initializing app... ***");
                DataStructures.PlayerStats emptyStats = new DataStructures.PlayerStats();
                DataManager.writePlayerStatsToSavefile(emptyStats);
                dumpToPlayerPrefs(emptyStats);
                finishLoading();
            });
        }
    }

    private void onFirebaseConnectionError()
    {
        Debug.Log("**** Firebase Connection Failed ****");
        DataStructures.PlayerStats playerStats = DataManager.readPlayerStatsFromSavefile();
        dumpToPlayerPrefs(playerStats);
        finishLoading();
    }

    private void dumpToPlayerPrefs(DataStructures.PlayerStats playerStats)
    {
        Debug.Log("Dump data to player preferences");
        UpgradesStoreManager.populatePrefs(playerStats);
        ProvisionManager.populatePrefs(playerStats);
    }

    private void finishLoading()
    {
        // Only the fetch and failure paths can reach here without a store, so they initialize it
        // and later launches skip the fetch branch.
        if (!UpgradesStoreManager.storeHasBeenInitialized())
        {
            Debug.Log("Initialize the app");
            UpgradesStoreManager.initializeStore();
        }

        Debug.Log("We're finished!");
        SceneManager.LoadScene("Start");
    }
}
