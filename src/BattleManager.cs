/*
 * Runs the turn loop of a battle between one Player and one Enemy, switching scene objects between
 * card, Simon and hit-display modes. A played card triggers the summon animation, goes back to the
 * pool after a delay and starts the Simon game; when EnemyHitLoad is later invoked with that card,
 * processHit applies damage or healing. PlayerTurnLoad and the enemy's hand-finished event both
 * lead to onHandFinished, which ends the battle if either side is dead and otherwise flips the
 * turn. Static delegates are wired in Start and unwired in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class BattleManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; any later instance destroys its own component.
    /// </summary>
    private static BattleManager singleton;
    public Player player;
    public Enemy enemy;
    public Character currentPlayer;
    public GameObject cardGame;
    public GameObject simonGame;
    public GameObject enemyHit;
    public SimplePlayerHitController playerHit;

    /// <summary>
    /// finish calls this with the winner without a null check, so a listener must be attached
    /// before a battle can end.
    /// </summary>
    public BattleManagerFinishBattleDelegate OnFinishBattle;

    /// <summary>
    /// These are static, so handlers outlive any instance unless removed; this class adds its own
    /// in Start and removes them in OnDestroy.
    /// </summary>
    public static EmptyDelegate PlayerTurnLoad;
    public static EmptyDelegate PlayerTurnStart;
    public static BattleActionDelegate EnemyHitLoad;
    public static EmptyDelegate EnemyHitStart;
    public static BattleActionDelegate CardSummonAnimationStart;


    public delegate void BattleActionDelegate(Card card);
    public delegate void BattleManagerFinishBattleDelegate(Character winner); 


    public static BattleManager Singleton
    {
        get
        {
            if (singleton == null)
            {
                // Only logs; the getter still returns null in that case.
                Debug.LogError("BattleManager does not exist!");
            }
            return singleton;
        }
    }

    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
        else
        {
            Debug.LogError("Multiple BattleManagers on scene!");
            // Destroys only this component, not its GameObject.
            Destroy(this);
        }

    }


    void Start()
    {
        // The player holds the first turn; the first onHandFinished call hands it to the enemy.
        currentPlayer = player;

        PlayerTurnLoad += onHandFinished;
        EnemyHitLoad += processHit;
        enemy.OnEnemyHitPlayer += OnEnemyHitPlayer;
        enemy.OnEnemyHandFinished += OnEnemyHandFinished;
    }

    void OnDestroy()
    {
        PlayerTurnLoad -= onHandFinished;
        EnemyHitLoad -= processHit;
        enemy.OnEnemyHitPlayer -= OnEnemyHitPlayer;
        enemy.OnEnemyHandFinished -= OnEnemyHandFinished;
    }
	
    public void  onHandFinished()
    {
        // Death is checked before switching, so a finished hand that kills either side ends the
        // battle instead of passing the turn.
        if(player.isDead() || enemy.isDead())
        {
            finish();
        }
        else
        {
            switchCurrentPlayer();
            // On the enemy's turn, hand input is blocked and the card view is shown while the
            // enemy attacks; the enemy's hand-finished event calls back here and flips the turn to
            // the player again.
            if (currentPlayer.tag == "Enemy")
            {
                player.deck.GetComponent<PlayerHand>().InputDisabled = true;
                enableCardGame();
                enemy.attack(player);
            }
            else
            {
                player.deck.GetComponent<PlayerHand>().InputDisabled = false;
            }
        }
        
    }

    private void switchCurrentPlayer()
    {
        if (currentPlayer.tag == "Player")
        {
            currentPlayer = enemy;
        }
        else
        {
            currentPlayer = player;
        }
    }

    private void finish()
    {
        // The winner is chosen from player health alone, so if both sides are dead the enemy wins.
        if (player.healthManager.isDead())
        {
            Debug.Log("Enemy Won!");
            OnFinishBattle(enemy);
        }
        else
        {
            Debug.Log("Player Won!");
            OnFinishBattle(player);
        }
    }

    public void PlayCard(Card card, float delay)
    {
        StartCoroutine(PlayCardCoroutine(card, delay));
    }

    IEnumerator PlayCardCoroutine(Card card, float delay)
    {
        if (CardSummonAnimationStart != null)
        {
            CardSummonAnimationStart(card);
        }

        // Waits for the summon animation; Card.Summon passes 1 second.
        yield return new WaitForSeconds(delay);
        
        // Disable the card
        CardPool.ReturnCard(card.gameObject);

        // Move to the word game
        enableSimonGame();

        // Initialize simon
        Simon simon = simonGame.GetComponentInChildren<Simon>();
        // The Simon sequence is built from the played card, which has just been returned to the
        // pool, so its Info is read after it is hidden.
        simon.initializeSequence(card);

        yield return null;
    }

    public void OnEnemyHitPlayer(){
        float defense = 0;
        switch (enemy.attackType){
        // The defense bought in the upgrade store is chosen by the enemy's attack type; an unknown
        // type leaves defense at 0.
        case Character.ATTACK_TYPE_PHYSICAL: defense = UpgradesStoreManager.getPhysicalDefense(); break;
        case Character.ATTACK_TYPE_MAGICAL: defense = UpgradesStoreManager.getMagicalDefense(); break;
        case Character.ATTACK_TYPE_ELEMENTAL: defense = UpgradesStoreManager.getElementalDefense(); break;
        }
        

        // Grows with the square of level: level 8 with defense 2 gives 3 + 4 + 2² − 2 = 9; level 6
        // with no defense gives 3 + 3 + 2.25 = 8.25, rounded to 8.
        float damage = Mathf.Round(3 + enemy.level / 2f + Mathf.Pow(enemy.level/4f,2) - defense);
        // Defense larger than the attack gives 0 rather than healing.
        damage = damage <0? 0 :damage;
        player.receiveDamage(damage);
        playerHit.setDamage(damage);
    }

    public void OnEnemyHandFinished(){
        onHandFinished();
	}

    /* enable/disable of the different modes of the battle */

    public void enableSimonGame()
    {
        simonGame.SetActive(true);
        cardGame.SetActive(false);
        enemyHit.SetActive(false);
    }

    public void enableCardGame(){
        cardGame.SetActive(true);
        simonGame.SetActive(false);
        enemyHit.SetActive(false);
        // PlayerTurnStart is raised only after the card view is active.
        if(PlayerTurnStart != null){PlayerTurnStart();}
    }

    public void enableEnemyHit(float damage){
        cardGame.SetActive(false);
		simonGame.SetActive(false);
        enemyHit.GetComponent<SimpleEnemyHitController>().setDamage(damage);
        enemyHit.SetActive(true);
        if (EnemyHitStart != null) { EnemyHitStart(); }
    }

    private void processHit(Card card){
        Debug.Log("Base Damage is " + player.baseDamage + " Card damage: " + card.Info.Damage);
        // Base damage times the card's multiplier, floored: baseDamage 10 and card damage 1.25
        // give 12.
        float damage = Mathf.Floor(player.baseDamage * card.Info.Damage);
        Debug.Log("Damage is :" + damage);
        switch (card.Info.Type)
        {
        case CardType.Normal:
            // The enemy's defense is looked up by the card's attack type name.
            damage -= enemy.getDefense(card.Info.AttackType.ToString());
            damage = damage <0? 0 :damage;
			Debug.Log("Final damage will be " + damage);
            enemy.receiveDamage(damage);
            enableEnemyHit(damage);
		break;
        // Healing uses the full amount with no defense, and ends the hand at once without showing
        // the hit screen.
        case CardType.Heal:
            player.replenishHealth(damage);
			onHandFinished();
			SoundManager.play ("player_heal");
		break;
        // Leech heals the player by the same defense-reduced amount it deals.
        case CardType.Leech:
            damage -= enemy.getDefense(card.Info.AttackType.ToString());
            damage = damage <0? 0 :damage;
			player.replenishHealth(damage);
            enemy.receiveDamage(damage);
            enableEnemyHit(damage);
		break;
        default:
            Debug.Log("What the hell? " + card.Info.Type + " does not exist.");
        break;
        }
    }
}
