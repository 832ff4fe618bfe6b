using UnityEngine;

public static class CheckStorage
{
    //On the first run, reset the upgrades and initialize the store
    public static void checkAppInitialization()
    {
        Debug.Log("Checking App initialization");

        // Upgrades are reset before the store is initialized, so the first run starts from default
        // upgrades.
        if (!UpgradesStoreManager.storeHasBeenInitialized())
        {
            Debug.Log("First time we run! initialize!");
            UpgradesStoreManager.ResetAllUpgrades();
            UpgradesStoreManager.initializeStore();
        }
    }
}
