using UnityEngine;

public class Player : Character
{
    //Callback to start battle if a card is played
    public delegate void PlayerPlayCardDelegate(Card card);
    public PlayerPlayCardDelegate OnPlayCard;

    //Player deck
    public GameObject deck;

    // Use this for initialization
    void Start()
    {
        gameObject.tag = "Player";
    }

    //Initialize player and deck
    public override void initialize(bool resetInitialHealth = true)
    {
        //Player should only reset initial health on start of battle
        if (resetInitialHealth)
        {
            //Get the player's current health - this will be modified until the
            //game is game over. Don't keep it in the prefab or into memory
            healthManager.initialize(UpgradesStoreManager.getHealth());
        }

        //Player should se the base damage on start of every battle, for now
        //as there is no persistente status that affect the base damage
        baseDamage = UpgradesStoreManager.getDamage();

        //Reset deck
        deck.GetComponent<PlayerHand>().ResetDeck();
        // The deck is reset before the hand is discarded, and the hand is initialized last.
        deck.GetComponent<PlayerHand>().DiscardCardsOnHand();

        //Ask the deck to initialize
        deck.GetComponent<PlayerHand>().initialize();
    }

    public void playCard(Card card)
    {
        //Invoke the event listener to dispatch the message for battle to start
        if (OnPlayCard != null)
        {
            OnPlayCard(card);
        }
    }
}
