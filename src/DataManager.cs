/*
 * Keeps the player's stats in two places, a JSON save file under Application.persistentDataPath
 * and a Firebase Realtime Database node at playersStats/<user id>, and reconciles the two.
 * signInToFirebase has to succeed first: it records the Google Play user id and email and sets
 * isConnected, which the Firebase write, synchronizeData and mergeData all check. Every write
 * stamps the stats field t with the current Unix time in seconds. synchronizeData keeps whichever
 * copy has the larger t and copies it over the older one, while mergeData combines both copies
 * field by field. writePlayerPrefsToSavefile collects live values from the upgrade and provision
 * managers and saves them locally.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase;
using Firebase.Unity.Editor;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using System;
using System.IO;
using DataStructures;

/// <summary>
/// takes care of managing what data gets saved or written to firebase and local savefile.
/// deals with synchronizing between the local savefile and the data in firebase.
/// </summary>

public static class DataManager
{
    /// <summary>
    /// Callback type that hands a PlayerStats out of the asynchronous Firebase read and out of
    /// synchronizeData.
    /// </summary>
    public delegate void ProcessPlayerStats(PlayerStats playerStats);

    /// <summary>
    /// Set by signInToFirebase and used as the child key under playersStats for both reads and
    /// writes; it stays null until sign-in is attempted.
    /// </summary>
    private static string gpgsUserId = null;
    /// <summary>
    /// Fallback email that populatePlayerInfo uses when the Firebase user has no email.
    /// </summary>
    private static string gpgsEmail;
    /// <summary>
    /// Becomes true only after a successful Firebase sign-in and is never set back to false in this
    /// class.
    /// </summary>
    private static bool isConnected = false;

    /// <summary>
    /// Exchanges a Google ID token for a Firebase credential. On success it sets the database URL,
    /// marks the connection and calls the success callback. On cancel or fault it logs, calls the
    /// error callback and leaves isConnected unchanged. The user id and email are stored before the
    /// asynchronous call, so they are kept even when sign-in fails.
    /// </summary>
    public static void signInToFirebase(string googleIdToken, string userId, string email, UnityEngine.Events.UnityAction onFirebaseConnectionSuccess, UnityEngine.Events.UnityAction onFirebaseConnectionError)
    {
        gpgsUserId = userId;
        gpgsEmail = email;

        FirebaseAuth auth = FirebaseAuth.DefaultInstance;

        // The second argument is the access token, which is passed as null, so only the ID token
        // backs the credential.
        Credential credentials = Firebase.Auth.GoogleAuthProvider.GetCredential(googleIdToken, null);

        // The continuation runs on the main thread, as both callbacks use Unity's main-thread API.
        auth.SignInWithCredentialAsync(credentials).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                Debug.LogError("(Firebase) Connection to the database was canceled.");
                onFirebaseConnectionError();
                return;
            }

            if (task.IsFaulted)
            {
                Debug.LogError("(Firebase) Connection to the database encountered an error: " + task.Exception);
                onFirebaseConnectionError();
                return;
            }

            Firebase.Auth.FirebaseUser newUser = task.Result;
            Debug.LogFormat("(Firebase) User signed in successfully: {0} ({1})",
                newUser.DisplayName, newUser.UserId);

            // The URL is set before isConnected becomes true, so any database call gated on the
            // flag already uses it.
            setDefaultFirebaseUrl();
            isConnected = true;
            onFirebaseConnectionSuccess();
        });
    }


    /// <summary>
    /// SetEditorDatabaseUrl comes from the Firebase.Unity.Editor package and sets which database
    /// URL the default app uses when running inside the Unity editor.
    /// </summary>
    public static void setDefaultFirebaseUrl()
    {
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR-FIREBASE-PROJECT-ID.firebaseio.com/");
    }

    /// <summary>
    /// Only logs when not connected. Otherwise it overwrites playerStats.t with the current time,
    /// fills playerInfo from the signed-in Firebase user, and stores the JSON of the whole object.
    /// The passed object itself is changed, so callers see the new t and playerInfo.
    /// </summary>
    public static void writePlayerStatsToFirebase(PlayerStats playerStats)
    {
        if (!isConnected)
        {
            Debug.Log("*** Not connected to firebase, the stats are not written to the database ***");
            return;
        }
        playerStats.t = getEpochTimestamp();
        populatePlayerInfo(playerStats);
        DatabaseReference root = FirebaseDatabase.DefaultInstance.RootReference;
        // SetRawJsonValueAsync replaces everything stored at this node with the given JSON.
        root.Child("playersStats").Child( ( gpgsUserId ) ).SetRawJsonValueAsync(
            JsonUtility.ToJson(playerStats)
        ).ContinueWith(task => {
            // This continuation uses ContinueWith rather than ContinueWithOnMainThread, so it may
            // run off Unity's main thread; it only writes log lines.
            if (task.IsCanceled || task.IsFaulted)
            {
                Debug.Log("Writing to database failed...");
            }
            Debug.Log("**************DONE SAVING PLAYER STATS TO FIREBASE**********************");
        });
    }

    /// <summary>
    /// Reads the user's node and builds a PlayerStats from it. If the node holds nothing, the
    /// result has default levels and t = 0, so in synchronizeData any save file with t &gt; 0 wins.
    /// It does not check isConnected itself; synchronizeData and mergeData check it before calling.
    /// </summary>
    public static void readPlayerStatsFromFirebase(ProcessPlayerStats onSuccess, UnityEngine.Events.UnityAction onFailure)
    {
        DatabaseReference root = FirebaseDatabase.DefaultInstance.RootReference;

       root
        .Child("playersStats")
        .Child( ( gpgsUserId ) )
        .GetValueAsync().ContinueWithOnMainThread( task => {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                DataSnapshot snapshot = task.Result;
                PlayerStats tmpPlayerStats = new PlayerStats();
                tmpPlayerStats.t = 0;

                // A null Value means nothing is stored for this user yet. Otherwise each field is
                // looked up by name and parsed as an int. playerInfo is not read back, so it keeps
                // its empty defaults.
                if (task.Result.Value != null)
                {
                    tmpPlayerStats.damageLevel = int.Parse(snapshot.Child("damageLevel").Value.ToString());
                    tmpPlayerStats.healthLevel = int.Parse(snapshot.Child("healthLevel").Value.ToString());
                    tmpPlayerStats.level = int.Parse(snapshot.Child("level").Value.ToString());
                    tmpPlayerStats.magicalDefenseLevel = int.Parse(snapshot.Child("magicalDefenseLevel").Value.ToString());
                    tmpPlayerStats.physicalDefenseLevel = int.Parse(snapshot.Child("physicalDefenseLevel").Value.ToString());
                    tmpPlayerStats.elementalDefenseLevel = int.Parse(snapshot.Child("elementalDefenseLevel").Value.ToString());
                    // t is read back so synchronizeData can compare it with the save file's
                    // timestamp.
                    tmpPlayerStats.t = int.Parse(snapshot.Child("t").Value.ToString());
                    tmpPlayerStats.playerEconomy = new PlayerEconomy();
                    tmpPlayerStats.playerEconomy.gold = int.Parse(snapshot.Child("playerEconomy").Child("gold").Value.ToString());
                    tmpPlayerStats.playerEconomy.emeralds = int.Parse(snapshot.Child("playerEconomy").Child("emeralds").Value.ToString());
                }
    
                onSuccess(tmpPlayerStats);
            } else {
                onFailure();
            }
        });
    }

    /// <summary>
    /// Stamps t with the current time and overwrites playerStats.dat with the JSON. If the storage
    /// directory is missing, it only logs, and neither the file nor t is changed.
    /// </summary>
    public static void writePlayerStatsToSavefile(PlayerStats playerStats)
    {
        if (Directory.Exists(Application.persistentDataPath)) {
            playerStats.t = getEpochTimestamp();
            File.WriteAllText(Application.persistentDataPath + "/playerStats.dat", JsonUtility.ToJson(playerStats));
        }
        else
        {
            Debug.Log("Cannot find the storage directory?!");
        }
    }

    /// <summary>
    /// With no save file this returns default stats with t = 0, so on a first run stored Firebase
    /// data with any later timestamp wins the sync.
    /// </summary>
    public static PlayerStats readPlayerStatsFromSavefile()
    {
        if (File.Exists(Application.persistentDataPath + "/playerStats.dat")) {
            return JsonUtility.FromJson<PlayerStats>(File.ReadAllText(Application.persistentDataPath + "/playerStats.dat"));
        }
        else
        {
            return new PlayerStats();
        }
    }

    /// <summary>
    /// Reads the save file, then, if connected, fetches the Firebase copy and keeps the one with
    /// the larger t. Example: save file t=1000 and Firebase t=900 means the save file is pushed to
    /// Firebase and passed on; save file t=900 and Firebase t=1000 means the Firebase stats are
    /// written to the file and passed on. onFinish is called once on the success, failure and
    /// offline paths.
    /// </summary>
    public static void synchronizeData(ProcessPlayerStats onFinish)
    {
        Debug.Log("****START DATA SYNC****");
        PlayerStats saveFileStats = readPlayerStatsFromSavefile();

        ProcessPlayerStats processPlayerStats = delegate(PlayerStats firebaseStats) {
            PlayerStats statsToUse = saveFileStats;
            Debug.Log("Firebase timestamp: " + firebaseStats.t + " AND Savefile " + saveFileStats.t);
            // Equal timestamps are the same write, so the save file's copy is kept.
            if (saveFileStats.t > firebaseStats.t)
            {
                Debug.Log("Firebase data is older, overwrite from savefile" );
                // The write re-stamps saveFileStats.t with the current time and fills its
                // playerInfo, and that same object is what onFinish receives.
                DataManager.writePlayerStatsToFirebase(saveFileStats);
            }
            else if (firebaseStats.t > saveFileStats.t)
            {
                Debug.Log("Savegame data is older, overwrite from firebase");
                // Writing the save file also sets firebaseStats.t to the current time, so onFinish
                // receives the new timestamp, not the one read from Firebase.
                DataManager.writePlayerStatsToSavefile(firebaseStats);
                statsToUse = firebaseStats;
            }
            onFinish(statsToUse);
        };

        // When the read fails the saved stats from file are passed on.
        if (isConnected) {
            readPlayerStatsFromFirebase(processPlayerStats,
                delegate()
                {
                    Debug.Log("Something failed while synchronizing data");
                    onFinish(saveFileStats);
                }
            );
        } else {
            Debug.Log( "*** Not connected to firebase, just pass the saved stats from file ***" );
            onFinish(saveFileStats);
        }        
    }

    /// <summary>
    /// Combines the two copies instead of picking one: each level takes the larger value, gold and
    /// emeralds are added, and t is set to now. Example: file level 3 with 50 gold and Firebase
    /// level 5 with 20 gold gives level 5 with 70 gold. The result is only passed to onFinish;
    /// nothing is written here. When offline, the save file stats are passed on unchanged.
    /// </summary>
    public static void mergeData(Action<PlayerStats> onFinish) {
        Debug.Log("****START DATA MERGE****");
        PlayerStats saveFileStats = readPlayerStatsFromSavefile();

        ProcessPlayerStats processPlayerStats = delegate(PlayerStats firebaseStats) {
            // A fresh object, so the merged result keeps an empty playerInfo and a new
            // PlayerEconomy.
            PlayerStats finalStats = new PlayerStats();

            finalStats.level = firebaseStats.level > saveFileStats.level ? firebaseStats.level : saveFileStats.level;
            finalStats.damageLevel = firebaseStats.damageLevel > saveFileStats.damageLevel ? firebaseStats.damageLevel : saveFileStats.damageLevel;
            finalStats.healthLevel = firebaseStats.healthLevel > saveFileStats.healthLevel ? firebaseStats.healthLevel : saveFileStats.healthLevel;
            
            finalStats.magicalDefenseLevel = firebaseStats.magicalDefenseLevel > saveFileStats.magicalDefenseLevel ? firebaseStats.magicalDefenseLevel : saveFileStats.magicalDefenseLevel;
            finalStats.elementalDefenseLevel = firebaseStats.elementalDefenseLevel > saveFileStats.elementalDefenseLevel ? firebaseStats.elementalDefenseLevel : saveFileStats.elementalDefenseLevel;
            finalStats.physicalDefenseLevel = firebaseStats.physicalDefenseLevel > saveFileStats.physicalDefenseLevel ? firebaseStats.physicalDefenseLevel : saveFileStats.physicalDefenseLevel;

            // Currencies are summed rather than maxed; for example, 20 emeralds in each copy give
            // 40.
            finalStats.playerEconomy.emeralds = firebaseStats.playerEconomy.emeralds + saveFileStats.playerEconomy.emeralds;
            finalStats.playerEconomy.gold = firebaseStats.playerEconomy.gold + saveFileStats.playerEconomy.gold;

            finalStats.t = DataManager.getEpochTimestamp();

            onFinish(finalStats);
        };

        if (isConnected) {
            readPlayerStatsFromFirebase(processPlayerStats,
                delegate()
                {
                    Debug.Log("Something failed while synchronizing data");
                }
            );
        } else {
            Debug.Log( "*** Not connected to firebase, just pass the saved stats from file ***" );
            onFinish(saveFileStats);
        }
    }

    /// <summary>
    /// Builds a new PlayerStats from the current values held by UpgradesStoreManager and
    /// ProvisionManager and saves it, which also stamps t. playerInfo is left at its empty
    /// defaults.
    /// </summary>
    public static void writePlayerPrefsToSavefile() {
        PlayerStats playerStats = new PlayerStats();

        playerStats.damageLevel = UpgradesStoreManager.getDamageLevel();
        playerStats.healthLevel = UpgradesStoreManager.getHealthLevel();
        playerStats.level = ProvisionManager.getPlayerLevel();
        playerStats.magicalDefenseLevel = UpgradesStoreManager.getMagicalDefenseLevel();
        playerStats.physicalDefenseLevel = UpgradesStoreManager.getPhysicalDefenseLevel();
        playerStats.elementalDefenseLevel = UpgradesStoreManager.getElementalDefenseLevel();
        playerStats.playerEconomy = new DataStructures.PlayerEconomy();
        playerStats.playerEconomy.gold = ProvisionManager.getGold();
        playerStats.playerEconomy.emeralds = ProvisionManager.getEmeralds();

        writePlayerStatsToSavefile(playerStats);
    }


    /// <summary>
    /// Seconds since 1970-01-01 UTC, cut down to an int by the cast; for example, 90.7 seconds
    /// after the epoch gives 90.
    /// </summary>
    public static int getEpochTimestamp() {
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (int) (System.DateTime.UtcNow - epochStart).TotalSeconds;
    }

    public static bool databaseHasBeenInitialized()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so this reads false until
        // setDatabaseInitialized has stored 1.
        return PlayerPrefs.GetInt("databaseInitialized") == 0 ? false : true;
    }

    public static void setDatabaseInitialized() {
        PlayerPrefs.SetInt("databaseInitialized", 1);
    }

    /// <summary>
    /// Copies the current Firebase user's display name and uid into playerInfo. The email falls
    /// back to the Google Play email stored at sign-in when the Firebase email is null or empty. It
    /// reads auth.CurrentUser directly, so a user must already be signed in.
    /// </summary>
    public static void populatePlayerInfo(PlayerStats playerStats) {
        FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        FirebaseUser user = auth.CurrentUser;

        playerStats.playerInfo.email = (user.Email == String.Empty || user.Email == null) ? gpgsEmail : user.Email;
        playerStats.playerInfo.username = user.DisplayName;
        playerStats.playerInfo.uid = user.UserId;
    }
}
