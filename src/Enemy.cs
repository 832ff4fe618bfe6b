/*
 * Enemy combatant built on Character. Either initialize sets the attack type and health, from a
 * level formula or from an EnemyFactory description, then calls the base initialize, tints the
 * sprites and writes the name and level label. An attack waits one real-time second, slides the
 * card to a fixed point, fires OnEnemyHitPlayer, slides back and fires OnEnemyHandFinished. Its
 * defense against the player's attack type is the full primary value on an exact type match, the
 * halved secondary value on the one matching type in the cycle, and otherwise 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

/// <summary>
/// This script is in charge of handling the behavior of enemies.
/// They inherit the behavior from the Character class, and then they add their specifics.
/// </summary>

public class Enemy : Character
{

    public delegate void EnemyDelegate();
    public EnemyDelegate OnEnemyHitPlayer;
    public EnemyDelegate OnEnemyHandFinished;
    public GameObject enemyInfo;

    void Start()
    {
        this.gameObject.tag = "Enemy";
    }

    public void initialize(string name, Color tint, string attackType = Character.ATTACK_TYPE_PHYSICAL)
    {
        this.attackType = attackType;
        // Health is 48 + 3·level + (level/2)², rounded. Level 4 gives 48 + 12 + 4 = 64, and level
        // 5 gives 48 + 15 + 6.25 = 69.25, which rounds to 69.
        this.health = (float)System.Math.Round(48.0f + 3.0f * this.level + System.Math.Pow(this.level / 2.0f, 2.0f));
        base.initialize(true);

        SpriteRenderer characterSprite = this.cardGameObject.GetComponentInChildren<SpriteRenderer>();
        SpriteRenderer hitSprite = this.hitGameObject.GetComponentInChildren<SpriteRenderer>();
        characterSprite.material.color = tint;
        hitSprite.material.color = tint;

        //finaly assign the name
        enemyInfo.GetComponent<Text>().text = name + " Lvl " + this.level;
    }

    public void initialize( ENEMY_TYPE type )
    {
        EnemyDescription enemyDescription = EnemyFactory.CreateEnemy(type, this.level);
        this.attackType = enemyDescription.attackType;
        this.health = enemyDescription.Health;
        base.initialize(true);

        // This relies on child order: the first SpriteRenderer is the on-field sprite and the
        // second is the shadow, so the card needs at least two.
        SpriteRenderer[] characterSprite = this.cardGameObject.GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer hitSprite = this.hitGameObject.GetComponentInChildren<SpriteRenderer>();
        characterSprite[0].material.color = enemyDescription.Tint;
        characterSprite[0].sprite = enemyDescription.OnFieldSprite;
        characterSprite[1].sprite = enemyDescription.Shadow;
        hitSprite.material.color = enemyDescription.Tint;
        hitSprite.sprite = enemyDescription.GettingHitSprite;

        //finaly assign the name
        enemyInfo.GetComponent<Text>().text = enemyDescription.Name + " Lvl " + this.level;
    }

    public void attack(Character character)
    {
        // Returns at once; the hit on the player is reported later through OnEnemyHitPlayer when
        // the card reaches its forward point.
        StartCoroutine( this.doAttackAnimation() );
    }

    public IEnumerator doAttackAnimation()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the pause lasts one real second even
        // when game time is slowed.
        yield return new WaitForSecondsRealtime(1);
        Vector3 originalPos = this.cardGameObject.transform.position;
        StartCoroutine( this.goForward(originalPos) );
    }

    public IEnumerator goForward(Vector3 originalPos)
    {
        float factor = 0;
        // The forward point is a fixed world position, with only z taken from the card's start.
        Vector3 destinationPos = new Vector3(-180, 148, originalPos.z);

        while (Vector3.Distance(this.cardGameObject.transform.position, destinationPos) > 0.0f)
        {
            // factor gains 2 per second and is capped at 1, so within about half a second Lerp
            // lands exactly on the destination and the loop ends; goBack uses the same timing.
            factor = Mathf.Min(factor + 2 * Time.deltaTime, 1);
            this.cardGameObject.transform.position = Vector3.Lerp(this.cardGameObject.transform.position, destinationPos, factor);
            yield return null;
        }

        // The hit fires at the forward point, before the return trip starts.
        this.OnEnemyHitPlayer();

        StartCoroutine( this.goBack(originalPos) );
    }

    public IEnumerator goBack(Vector3 originalPos)
    {
        float factor = 0;

        while (Vector3.Distance(this.cardGameObject.transform.position, originalPos) > 0.0f)
        {
            factor = Mathf.Min(factor + 2 * Time.deltaTime, 1);
            this.cardGameObject.transform.position = Vector3.Lerp(this.cardGameObject.transform.position, originalPos, factor);
            yield return null;
        }
        this.OnEnemyHandFinished();
    }

    public int getPrimaryDefenseValue()
    {
        // 1 + level/2 + (level/4)², rounded; level 4 gives 1 + 2 + 1 = 4, and level 6 gives 6.25,
        // which rounds to 6.
        return (int)Mathf.Round(1f + this.level / 2f + Mathf.Pow(this.level / 4f, 2f) );
    }

    public int getSecondaryDefenseValue()
    {      
        // Half the primary value, rounded; primary 4 gives 2, and primary 5 gives 2.5, which
        // Mathf.Round sends to the even value 2.
        return (int)Mathf.Round(this.getPrimaryDefenseValue() / 2f );
    }

    public int getDefense( string playerAttackType)
    {
        int totalDefenseShield = 0;

        Debug.Log("Enemy level is " + this.level);
        Debug.Log("Enemy health is " + this.healthManager.currentHealth);

        // An exact type match takes the primary value; otherwise matchesSecondaryDefense decides
        // whether the halved value applies.
        if (playerAttackType == this.attackType)
        {
            Debug.Log("Primary Defense is " + this.attackType + ". Blocks " + this.getPrimaryDefenseValue());
            totalDefenseShield += this.getPrimaryDefenseValue();
        } else if (this.matchesSecondaryDefense(playerAttackType)) {
            totalDefenseShield += this.getSecondaryDefenseValue();
            Debug.Log("Secondary Defense matches? " + this.matchesSecondaryDefense(playerAttackType) + ". Blocks " + this.getSecondaryDefenseValue());
        }
        Debug.Log("Calculated defense is " + totalDefenseShield);
        return totalDefenseShield;
    }

    public bool matchesSecondaryDefense( string playerAttackType)
    {
        bool doesMatch = false;

        // The cycle is: an elemental attack meets a magical enemy, a magical attack meets a
        // physical enemy, and a physical attack meets an elemental enemy. Any other string falls
        // to default and gives false.
        switch(playerAttackType)
        {
            case Character.ATTACK_TYPE_ELEMENTAL:
                if (this.attackType == Character.ATTACK_TYPE_MAGICAL)
                {
                    doesMatch = true;
                }
                break;
            case Character.ATTACK_TYPE_MAGICAL:
                if (this.attackType == Character.ATTACK_TYPE_PHYSICAL)
                {
                    doesMatch = true;
                }
                break;
            case Character.ATTACK_TYPE_PHYSICAL:
                if (this.attackType == Character.ATTACK_TYPE_ELEMENTAL)
                {
                    doesMatch = true;
                }
                break;
            default:
                break;
        }
        return doesMatch;
    }

}
