/*
 * Tracks five player stats as integer levels in PlayerPrefs, charges gold to raise a level and
 * tells listeners through per-stat delegates. Each Upgrade method compares the gold balance
 * against a cost that doubles per level, raises the level, saves through DataManager and then
 * fires the matching delegate, but only when the purchase succeeds. Stat values grow by a factor
 * of 1.5 per level from a base that differs per stat. getPlayerStats and populatePrefs move the
 * levels between PlayerPrefs and a DataStructures.PlayerStats record, and ResetAllUpgrades
 * restores the starting levels and zeroes gold.
 */
using UnityEngine;

public static class UpgradesStoreManager
{
    /// <summary>
    /// These are PlayerPrefs key names for the five levels, and renaming one leaves levels already
    /// stored under the old name unread.
    /// </summary>
    private static readonly string UPGRADE_DAMAGE_KEY = "damageLevel";
    private static readonly string UPGRADE_HEALTH_KEY = "healthLevel";
    private static readonly string UPGRADE_MAGICAL_DEFENSE_KEY = "magicDefLevel";
    private static readonly string UPGRADE_ELEMENTAL_DEFENSE_KEY = "elemDefLevel";
    private static readonly string UPGRADE_PHYSICAL_DEFENSE_KEY = "physicDefLevel";

    /// <summary>
    /// These listeners are set from outside and stay uncalled while null. Each one fires after a
    /// successful purchase of its stat and again on RefreshAll.
    /// </summary>
    public static EmptyDelegate OnDamageLevelChanged;
    public static EmptyDelegate OnHealthLevelChanged;
    public static EmptyDelegate OnMagicalDefenseLevelChanged;
    public static EmptyDelegate OnElementalDefenseLevelChanged;
    public static EmptyDelegate OnPhysicalDefenseLevelChanged;

    /// <summary>
    /// Buys one level of the stat stored under the PlayerPrefs key power and returns whether there
    /// was enough gold. Any key is accepted, and a key that was never set reads as level 0, so its
    /// first step costs 125. On failure nothing is written.
    /// </summary>
    public static bool Upgrade(string power)
    {
        int cost = getUpgradeCost(PlayerPrefs.GetInt(power));
        if (PlayerPrefs.GetInt("gold") >= cost)
        {
            ProvisionManager.setGold(PlayerPrefs.GetInt("gold") - cost);
            PlayerPrefs.SetInt(power, PlayerPrefs.GetInt(power) + 1);
            // This runs only on the success path, after both the gold change and the level
            // increase.
            DataManager.writePlayerPrefsToSavefile();
            return true;
        }
        return false;
    }

    public static int getUpgradeCost(int level)
    {
        // The cost doubles with each level, starting from 250 at level 1. Level 3 gives
        // 250*2^2=1000, and level 0 gives 250*0.5=125.
        return Mathf.FloorToInt(250 * (Mathf.Pow(2, level - 1)));
    }

    /// <summary>
    /// Uses the same formula as the int overload, reading the level from PlayerPrefs under the
    /// given key. The five per-stat cost getters below repeat it with fixed keys.
    /// </summary>
    public static int getUpgradeCost(string power)
    {
        return Mathf.FloorToInt(250 * (Mathf.Pow(2, PlayerPrefs.GetInt(power) - 1)));
    }

    public static void UpgradeDamage()
    {
        // The && short-circuits, so the delegate fires only after a successful purchase and only
        // when a listener is attached.
        if (Upgrade(UPGRADE_DAMAGE_KEY)
            && OnDamageLevelChanged != null)
            OnDamageLevelChanged();
    }

    public static void UpgradeHealth()
    {
        if (Upgrade(UPGRADE_HEALTH_KEY)
            && OnHealthLevelChanged != null)
            OnHealthLevelChanged();
    }

    public static void UpgradeMagicalDefense()
    {
        if (Upgrade(UPGRADE_MAGICAL_DEFENSE_KEY)
            && OnMagicalDefenseLevelChanged != null)
            OnMagicalDefenseLevelChanged();
    }

    public static void UpgradeElementalDefense()
    {
        if (Upgrade(UPGRADE_ELEMENTAL_DEFENSE_KEY)
            && OnElementalDefenseLevelChanged != null)
            OnElementalDefenseLevelChanged();
    }

    public static void UpgradePhysicalDefense()
    {
        if (Upgrade(UPGRADE_PHYSICAL_DEFENSE_KEY)
            && OnPhysicalDefenseLevelChanged != null)
            OnPhysicalDefenseLevelChanged();
    }

    public static int getDamageLevel()
    {
        return PlayerPrefs.GetInt(UPGRADE_DAMAGE_KEY);
    }

    public static void setDamageLevel(int damageLevel)
    {
        PlayerPrefs.SetInt(UPGRADE_DAMAGE_KEY, damageLevel);
    }

    public static int getDamage()
    {
        // Damage is 20 at level 1 and grows by half with each level: level 3 gives 20*1.5^2=45,
        // floored to an int.
        return Mathf.FloorToInt(20 * (Mathf.Pow(1.5f, PlayerPrefs.GetInt(UPGRADE_DAMAGE_KEY) - 1)));
    }

    public static int getDamageUpgradeCost()
    {
        return  Mathf.FloorToInt(250 * (Mathf.Pow(2, PlayerPrefs.GetInt(UPGRADE_DAMAGE_KEY)-1)));
    }

    public static int getHealthLevel()
    {
        return PlayerPrefs.GetInt(UPGRADE_HEALTH_KEY);
    }

    public static void setHealthLevel(int healthLevel)
    {
        PlayerPrefs.SetInt(UPGRADE_HEALTH_KEY, healthLevel);
    }

    public static int getHealth()
    {
        // Health follows the same curve from a base of 100: level 2 gives 150, and level 4 gives
        // 337.5, floored to 337.
        return Mathf.FloorToInt(100 * (Mathf.Pow(1.5f, PlayerPrefs.GetInt(UPGRADE_HEALTH_KEY) - 1)));
    }

    public static int getHealthUpgradeCost()
    {
        return Mathf.FloorToInt(250 * (Mathf.Pow(2, PlayerPrefs.GetInt(UPGRADE_HEALTH_KEY) - 1)));
    }

    public static int getMagicalDefenseLevel()
    {
        return PlayerPrefs.GetInt(UPGRADE_MAGICAL_DEFENSE_KEY);
    }

    public static void setMagicalDefenseLevel(int magicalDefenseLevel)
    {
        PlayerPrefs.SetInt(UPGRADE_MAGICAL_DEFENSE_KEY, magicalDefenseLevel);
    }

    public static int getMagicalDefense()
    {
        // Defenses restart at level 0 after a reset, where this yields floor(4/1.5)=2. Level 1
        // gives 4, and level 2 gives 6.
        return Mathf.FloorToInt(4 * (Mathf.Pow(1.5f, PlayerPrefs.GetInt(UPGRADE_MAGICAL_DEFENSE_KEY) - 1)));
    }

    public static int getMagicalDefenseUpgradeCost()
    {
        return Mathf.FloorToInt(250 * (Mathf.Pow(2, PlayerPrefs.GetInt(UPGRADE_MAGICAL_DEFENSE_KEY) - 1)));
    }

    public static int getElementalDefenseLevel()
    {
        return PlayerPrefs.GetInt(UPGRADE_ELEMENTAL_DEFENSE_KEY);
    }

    public static void setElementalDefenseLevel(int elementalDefenseLevel)
    {
        PlayerPrefs.SetInt(UPGRADE_ELEMENTAL_DEFENSE_KEY, elementalDefenseLevel);
    }

    public static int getElementalDefense()
    {
        return Mathf.FloorToInt(4 * (Mathf.Pow(1.5f, PlayerPrefs.GetInt(UPGRADE_ELEMENTAL_DEFENSE_KEY) - 1)));
    }

    public static int getElementalDefenseUpgradeCost()
    {
        return Mathf.FloorToInt(250 * (Mathf.Pow(2, PlayerPrefs.GetInt(UPGRADE_ELEMENTAL_DEFENSE_KEY) - 1)));
    }

    public static int getPhysicalDefenseLevel()
    {
        return PlayerPrefs.GetInt(UPGRADE_PHYSICAL_DEFENSE_KEY);
    }

    public static void setPhysicalDefenseLevel(int physicalDefenseLevel)
    {
        PlayerPrefs.SetInt(UPGRADE_PHYSICAL_DEFENSE_KEY, physicalDefenseLevel);
    }

    public static int getPhysicalDefense()
    {
        return Mathf.FloorToInt(4 * (Mathf.Pow(1.5f, PlayerPrefs.GetInt(UPGRADE_PHYSICAL_DEFENSE_KEY) - 1)));
    }

    public static int getPhysicalDefenseUpgradeCost()
    {
        return Mathf.FloorToInt(250 * (Mathf.Pow(2, PlayerPrefs.GetInt(UPGRADE_PHYSICAL_DEFENSE_KEY) - 1)));
    }

    public static bool storeHasBeenInitialized()
    {
        // Only a stored value of exactly 1 counts as initialized, and an unset key reads as 0 and
        // reports false.
        return PlayerPrefs.GetInt("initialized") == 1 ? true : false;
    }

    public static void initializeStore()
    {
        PlayerPrefs.SetInt("initialized", 1);
    }

    public static void ResetAllUpgrades()
    {
        ProvisionManager.setGold(0);
        // Damage and health restart at level 1, while the three defenses restart at level 0, so
        // the first defense upgrade costs 125 instead of 250.
        PlayerPrefs.SetInt(UPGRADE_DAMAGE_KEY, 1);
        PlayerPrefs.SetInt(UPGRADE_HEALTH_KEY, 1);
        PlayerPrefs.SetInt(UPGRADE_MAGICAL_DEFENSE_KEY, 0);
        PlayerPrefs.SetInt(UPGRADE_ELEMENTAL_DEFENSE_KEY, 0);
        PlayerPrefs.SetInt(UPGRADE_PHYSICAL_DEFENSE_KEY, 0);

        // Fires every stat delegate so listeners show the reset values. No save routine is called
        // here.
        RefreshAll();
    }

    public static void RefreshAll()
    {
        if (OnDamageLevelChanged != null)
            OnDamageLevelChanged();

        if (OnHealthLevelChanged != null)
            OnHealthLevelChanged();

        if (OnMagicalDefenseLevelChanged != null)
            OnMagicalDefenseLevelChanged();

        if (OnElementalDefenseLevelChanged != null)
            OnElementalDefenseLevelChanged();

        if (OnPhysicalDefenseLevelChanged != null)
            OnPhysicalDefenseLevelChanged();
    }

    /// <summary>
    /// Gathers the five levels from PlayerPrefs, and the player level, gold and emeralds from
    /// ProvisionManager, into one record.
    /// </summary>
    public static DataStructures.PlayerStats getPlayerStats()
    {
        return new DataStructures.PlayerStats
        {
            damageLevel = getDamageLevel(),
            healthLevel = getHealthLevel(),
            level = ProvisionManager.getPlayerLevel(),
            magicalDefenseLevel = getMagicalDefenseLevel(),
            physicalDefenseLevel = getPhysicalDefenseLevel(),
            elementalDefenseLevel = getElementalDefenseLevel(),
            playerEconomy = new DataStructures.PlayerEconomy { gold = ProvisionManager.getGold(), emeralds = ProvisionManager.getEmeralds() }
        };
    }

    /// <summary>
    /// Reverses the level part of getPlayerStats by writing only the five levels. Gold, emeralds
    /// and player level are left untouched, and no delegates fire here, since RefreshAll is a
    /// separate step.
    /// </summary>
    public static void populatePrefs(DataStructures.PlayerStats playerStats)
    {
        setDamageLevel(playerStats.damageLevel);
        setHealthLevel(playerStats.healthLevel);
        setMagicalDefenseLevel(playerStats.magicalDefenseLevel);
        setPhysicalDefenseLevel(playerStats.physicalDefenseLevel);
        setElementalDefenseLevel(playerStats.elementalDefenseLevel);
    }
}
