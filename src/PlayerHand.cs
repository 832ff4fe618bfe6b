/*
 * Runs the player's hand of cards. Deal copies the deck, optionally shuffles it and draws the
 * starting cards half a second apart. StartTurn, hooked to BattleManager.PlayerTurnStart, flips
 * the held cards face up and draws one more card, up to maxCards. Clicks are ignored while input
 * is disabled or the dealt cards are still being drawn; otherwise a click grabs a card or fires
 * the basic attack. Modal window lock and unlock events and card summons switch input, and cards
 * are laid out in a row centred on this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHand : MonoBehaviour
{
    public Deck deck;
    public Transform DeckPosition;
    public int startingCards = 3;
    public int cardsToHave;
    public float horizontalSpace = 4f;
    public List<CardInfo> CardsOnDeck = new List<CardInfo>();
    public List<GameObject> CardsOnHand = new List<GameObject>();
    public BoolDelegate OnInputDisabledChanged;

    bool inputDisabled;
    /// <summary>
    /// True while Deal's delayed draws run; Update ignores clicks until the last draw clears it.
    /// </summary>
    bool takingCards = true;
    public float maxCards = 5;


    public void DisableInput()
    {
        InputDisabled = true;
    }
    public void EnableInput()
    {
        InputDisabled = false;
    }
    /// <summary>
    /// Each set notifies listeners before the field is stored, so a listener reading InputDisabled
    /// still sees the old value.
    /// </summary>
    public bool InputDisabled{
        get{return inputDisabled;}
        set{
            if(OnInputDisabledChanged != null)
                OnInputDisabledChanged(value);
            inputDisabled = value;
        }
    }
    private void Start()
    {
        BattleManager.CardSummonAnimationStart += CardSummonAnimationStart;
        ModalWindowController.instance.LockInput += DisableInput;
        ModalWindowController.instance.UnlockInput += EnableInput;
    }

    public void initialize (){
        Deal();
        // Subscribes only while the event has no handlers, which stops a second initialize call
        // from adding StartTurn again.
        if(BattleManager.PlayerTurnStart == null){
            BattleManager.PlayerTurnStart += StartTurn;
        }
    }

    private void OnDestroy()
    {
        BattleManager.PlayerTurnStart -= StartTurn;
        BattleManager.CardSummonAnimationStart -= CardSummonAnimationStart;
        ModalWindowController.instance.LockInput -= DisableInput;
        ModalWindowController.instance.UnlockInput -= EnableInput;
    }

    void StartTurn()
    {
        for (int i = 0; i < CardsOnHand.Count; i++)
        {
            var tmpAnimator = CardsOnHand[i].GetComponentInChildren<Animator>();
            tmpAnimator.SetTrigger("ForceUp");
            tmpAnimator.SetBool("FaceUp",true);
            // Layer names follow hand order: Card0, Card1, and so on.
            CardsOnHand[i].GetComponent<Card>().DefaultLayer = "Card"+i;
            CardsOnHand[i].GetComponent<Card>().ResetLayer();
        }
        if (CardsOnDeck.Count > 0)
        {
            Debug.Log("Take Card from deck? "+CardsOnDeck.Count);
            TakeCardFromDeck();
        }
        else
        {
            UpdateCardsOnHandTargetPostion();
        }

    }

    void CardSummonAnimationStart(Card card){
        // Input is not re-enabled here.
        InputDisabled = true;
        CardsOnHand.Remove(card.gameObject);
    }

    void Update()
    {

        if (InputDisabled || takingCards)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.Raycast(pos, Vector2.zero);
            if (hit2D.collider != null)
            {
                Debug.Log("Click on:"+hit2D.collider.tag);
                switch (hit2D.collider.tag)
                {
                    case  "Card":
                        
                        var tmpCard = hit2D.collider.GetComponent<Card>();
                        tmpCard.Grab();

                        break;
                    case "BasicAttackButton":
                        Debug.Log("Basic Attack");
                        BasicAttack();
                        break;
                }
            }
        }

    }

    public void Deal()
    {
        // Copies the list, so drawing never removes cards from the Deck asset.
        CardsOnDeck = new List<CardInfo>(deck.Cards);
        if (deck.Shuffle)
        {
            ShuffleDeck();
        }
        takingCards = true;
        // With startingCards 3 and 5 cards in the deck, draws fire at 0, 0.5 and 1 second, and
        // only the third is marked last; with 2 cards in the deck the loop stops at i = 1, and
        // that draw is marked last.
        for (int i = 0; i < startingCards && CardsOnDeck.Count > i; i++)
        {
            if (i == startingCards - 1 || CardsOnDeck.Count == i + 1)
                StartCoroutine(TakeCardFromDeck(i/2f,true));
            else
                StartCoroutine(TakeCardFromDeck(i/2f,false));
        }
        // Clicks stay blocked anyway until takingCards is cleared by the last delayed draw.
        InputDisabled = false;
    }

    public void ResetDeck(){
        // Update deck
        CardsOnDeck = new List<CardInfo>(deck.Cards);
    }
    public void DiscardCardsOnHand(){
        for(int i=0; i<CardsOnHand.Count; i++){
            // Each card goes back to CardPool before the list is emptied.
            CardPool.ReturnCard(CardsOnHand[i]);
        }
        CardsOnHand.Clear();
    }

    void TakeCardFromDeck()
    {
        // With a full hand the deck and the layout are left untouched.
        if (CardsOnHand.Count < maxCards)
        {
            var card = CardPool.CreateCard(CardsOnDeck[0], DeckPosition.position, 0f, true, CardsOnHand.Count);
            card.transform.SetParent(transform);
            CardsOnDeck.RemoveAt(0);
            CardsOnHand.Add(card);
            UpdateCardsOnHandTargetPostion();
        }

    }

    void BasicAttack(){
        // Clamped so high defense never heals the enemy.
        float damage = BattleManager.Singleton.player.basicAttackDamage - BattleManager.Singleton.enemy.getDefense(Character.ATTACK_TYPE_PHYSICAL);
        damage = damage <0? 0 :damage;
        Debug.Log("Basic Attack Damage: " + BattleManager.Singleton.player.basicAttackDamage + ", Enemy Defense: " + BattleManager.Singleton.enemy.getDefense(Character.ATTACK_TYPE_PHYSICAL));
        
        BattleManager.Singleton.enemy.receiveDamage(damage);
        BattleManager.Singleton.enableEnemyHit(damage);
        InputDisabled = true;
    }

    IEnumerator TakeCardFromDeck(float time, bool lastCard)
    {
        yield return new WaitForSeconds(time);
        TakeCardFromDeck();
        // Only the draw flagged as last sets takingCards to false.
        takingCards = !lastCard;
    }

    void UpdateCardsOnHandTargetPostion()
    {
        for (int i = 0; i < CardsOnHand.Count; i++)
        {
            // Centres the row: with 3 cards and a spacing of 4, the offsets are -4, 0 and 4.
            float offset = i * horizontalSpace - CardsOnHand.Count * horizontalSpace / 2f + horizontalSpace / 2f;
            CardsOnHand[i].GetComponent<Card>().TargetPosition = new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);
        }
    }

    void ShuffleDeck()
    {
        List<CardInfo> newShuffledDeck = new List<CardInfo>();
        while (CardsOnDeck.Count > 0)
        {
            // Repeatedly removing a random remaining card builds a random order of the whole deck.
            int rndIndex = Random.Range(0, CardsOnDeck.Count);
            newShuffledDeck.Add(CardsOnDeck[rndIndex]);
            CardsOnDeck.RemoveAt(rndIndex);
        }
        CardsOnDeck = newShuffledDeck;
    }
}
