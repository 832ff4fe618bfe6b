/*
 * Base for combatants: holds level, starting health, attack type and base damage, and forwards
 * damage, healing and death checks to its HealthManager. initialize must run first so the
 * HealthManager has a health value; subclasses may override it.
 */
using UnityEngine;

public abstract class Character : MonoBehaviour
{

    /// <summary>
    /// The attack types that EnemyFactory gives enemies at random.
    /// </summary>
    public static string[] availableAttackTypes = { ATTACK_TYPE_PHYSICAL, ATTACK_TYPE_MAGICAL, ATTACK_TYPE_ELEMENTAL };
    /// <summary>
    /// BattleManager compares an enemy's attackType with these strings to choose the matching
    /// defense.
    /// </summary>
    public const string ATTACK_TYPE_PHYSICAL = "physical";
    public const string ATTACK_TYPE_MAGICAL = "magical";
    public const string ATTACK_TYPE_ELEMENTAL = "elemental";

    public HealthManager healthManager;
    
    public GameObject cardGameObject;
    public GameObject simonGameObject;
    public GameObject hitGameObject;

    public int level;
    /// <summary>
    /// Starting value passed to the HealthManager; current health is tracked there, not here.
    /// </summary>
    public float health;
    public string attackType = ATTACK_TYPE_PHYSICAL;
	public float baseDamage;
    public int basicAttackDamage
    {
        get
        {
            // Truncated toward zero: baseDamage 10 gives 7.5, returned as 7.
            return (int)(baseDamage * 0.75f);
        }
    }
    public bool hasBeenRevived;

    public CharacterFinishedHandDelegate OnFinishHand;

    public delegate void CharacterFinishedHandDelegate();

    public virtual void initialize(bool restoreHealth=true)
    {
        // Passing false leaves the HealthManager's current health unchanged.
        if (restoreHealth){
            healthManager.initialize(health);
        }
    }

    public void increaseLevel(int increment=1)
    {
        level += increment;
    }

    public void receiveDamage(float damage)
    {
        healthManager.decreaseHealth(damage);
    }

    public void replenishHealth(float health)
    {
        healthManager.increaseHealth(health);
    }

    public bool isDead()
    {
        return healthManager.isDead();
    }

    public void setHasBeenRevived(bool hasBeenRevived)
    {
        this.hasBeenRevived = hasBeenRevived;
    }

}
