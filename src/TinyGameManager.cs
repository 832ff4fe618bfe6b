/*
 * Keeps the first TinyGameManager as a static singleton and switches the fight between two
 * assigned objects: SimonaUsesCard shows SimonGame and hides CardGame, and EnemyAttacks does the
 * reverse. The static methods read the field directly, so Awake must run before they are called.
 */
using UnityEngine;

public class TinyGameManager : MonoBehaviour
{
    protected static TinyGameManager fightManager;

    public static TinyGameManager FightManager
    {
        get
        {
            if (!fightManagerExists())
            {
                Debug.LogWarning("FightManager singleton does not exist!!");
            }
            return fightManager;
        }
    }

    protected static bool fightManagerExists()
    {
        return fightManager != null;
    }

    public GameObject SimonGame, CardGame;
    void Awake()
    {
        if (fightManagerExists())
        {
            // Removes only this component and not its GameObject, so the first instance stays the
            // one the static members use.
            Destroy(this);
            return;
        }
        fightManager = this;
    }

    public static void SimonaUsesCard(Card c)
    {
        fightManager.CardGame.SetActive(false);
        fightManager.SimonGame.SetActive(true);
    }
    public static void SimonGameWon()
    {

    }
    public static void SimonGameLost()
    {

    }

    public static void EnemyAttacks()
    {
        fightManager.CardGame.SetActive(true);
        fightManager.SimonGame.SetActive(false);
    }
}
