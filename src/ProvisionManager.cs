/*
 * Stores the player's gold, emeralds and level in PlayerPrefs and raises the matching change event
 * after each write. Setters return the value they stored, while addGold and ProvisionEmeralds add
 * to the stored amount. populatePrefs copies loaded PlayerStats into the prefs, so each of the
 * three events fires.
 */
using UnityEngine;

public static class ProvisionManager
{
    public static EmptyDelegate OnGoldChanged;
    public static EmptyDelegate OnEmeraldChanged;
     public static EmptyDelegate OnPlayerLevelChanged;

    public static void ProvisionEmeralds(int emeralds)
    {
        // A missing key reads as 0, so the first grant simply stores the amount.
        PlayerPrefs.SetInt("emeralds", (PlayerPrefs.GetInt("emeralds") + emeralds));
        if(OnEmeraldChanged != null)
        {
            OnEmeraldChanged();
        }
    }

    public static int setGold(int gold){
        PlayerPrefs.SetInt("gold",gold);
        if(OnGoldChanged != null)
        {
            OnGoldChanged();
        }
        return gold;
    }
    
    public static int addGold(int gold){
        return setGold(getGold()+gold);
    }

    public static int getEmeralds()
    {
        return (PlayerPrefs.GetInt("emeralds"));
    }

    public static int setEmeralds(int emeralds)
    {
        PlayerPrefs.SetInt("emeralds", emeralds);
        if (OnEmeraldChanged != null)
        {
            OnEmeraldChanged();
        }
        return (emeralds);
    }

    public static int getGold(){
        return PlayerPrefs.GetInt("gold");
    }

    public static int getPlayerLevel(){
        int level = PlayerPrefs.GetInt("playerLevel");
        // An unset level reads as 0 and is reported as 1; a stored 0 is also reported as 1.
        return level == 0 ? 1 : level;
    }

    public static int setPlayerLevel(int level)
    {
        PlayerPrefs.SetInt("playerLevel", level);
        if (OnPlayerLevelChanged != null)
        {
            OnPlayerLevelChanged();
        }
        return level;
    }

    public static void populatePrefs(DataStructures.PlayerStats playerStats)
    {
        setPlayerLevel(playerStats.level);
        setGold(playerStats.playerEconomy.gold);
        setEmeralds(playerStats.playerEconomy.emeralds);
    }

}
