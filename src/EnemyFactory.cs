/*
 * Builds randomized enemy descriptions from templates kept in an EnemyFactory asset, loaded from
 * Resources under "Enemies". A caller passes a type, or asks for a random one, along with a level.
 * CreateEnemy draws a random attack type, copies the matching template, then overwrites the copy's
 * attack type, name, tint and health, so the shared template is never edited. Each name joins the
 * attack type's first letter in upper case, a random vowel and a suffix for the type. Health grows
 * with level.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Serializable so the asset's inspector list can hold these entries.
/// </summary>
[Serializable]
public class EnemyDescription
{
    public Sprite OnFieldSprite;
    public Sprite Shadow;
    public Sprite GettingHitSprite;
    public Color Tint;

    public string Name;
    public string attackType = Character.ATTACK_TYPE_PHYSICAL;
    public float Health;
    public ENEMY_TYPE EnemyType;

    /// <summary>
    /// Copies field by field; the sprites stay shared references, while the tint, a struct, is
    /// copied.
    /// </summary>
    public EnemyDescription(EnemyDescription descriptionToClone)
    {
        this.OnFieldSprite = descriptionToClone.OnFieldSprite;
        this.Shadow = descriptionToClone.Shadow;
        this.GettingHitSprite = descriptionToClone.GettingHitSprite;
        this.Tint = descriptionToClone.Tint;

        this.Name = descriptionToClone.Name;        
        this.Health = descriptionToClone.Health;
        this.EnemyType = descriptionToClone.EnemyType;
        this.attackType = descriptionToClone.attackType;
    }
}

public class EnemyFactory : ScriptableObject
{

    /// <summary>
    /// Cache for the Resources asset, filled on first access through the property below.
    /// </summary>
    static EnemyFactory enemyFactoryDataResource;
    
    [SerializeField]
    List<EnemyDescription> EnemyTypes;

    static EnemyFactory EnemyFactoryDataResource
    {
        get
        {
            if (enemyFactoryDataResource == null)
            {
                enemyFactoryDataResource = ((EnemyFactory)Resources.Load("Enemies"));
            }
            return enemyFactoryDataResource;
        }
    }

    public static EnemyDescription CreateEnemyRandom(int level)
    {
        return CreateEnemy(getRandomEnemy(), level);
    }


    public static EnemyDescription CreateEnemy(ENEMY_TYPE type, int level)
    {
        // Drawn before the switch so every branch gets one; an enum value without a case falls
        // back to a Poring.
        var attackType = getRandomAttackType();

        switch (type)
        {
            case ENEMY_TYPE.Poring:
                return CreatePoring( level, attackType);
            case ENEMY_TYPE.Cubito:
                return CreateCubito( level, attackType);
            case ENEMY_TYPE.Trinomio:
                return CreateTrinomio(level, attackType);
            case ENEMY_TYPE.Rombin:
                return CreateRombin(level, attackType);
            default:
                return CreatePoring(level, attackType);
        }
    }

    static private EnemyDescription CreatePoring(int level, string attackType = Character.ATTACK_TYPE_PHYSICAL)
    {
        var poring = getEnemyDescription(ENEMY_TYPE.Poring);
        poring.attackType = attackType;
        // An attack type starting with "m" and the vowel "o" gives "Moring".
        poring.Name = poring.attackType[0].ToString().ToUpper()+getRandomVowel()+"ring";
        poring.Tint = getRandomColor();
        poring.Health = getHealthForLevel(level);
        return poring;
    }

    static private EnemyDescription CreateCubito(int level, string attackType = Character.ATTACK_TYPE_PHYSICAL)
    {
        var cubito = getEnemyDescription(ENEMY_TYPE.Cubito);
        cubito.attackType = attackType;
        cubito.Name = attackType[0].ToString().ToUpper()+getRandomVowel()+"cubing";
        cubito.Tint = getRandomColor();
        cubito.Health = getHealthForLevel(level);
        return cubito;
    }

    static private EnemyDescription CreateTrinomio(int level, string attackType = Character.ATTACK_TYPE_PHYSICAL)
    {
        var trinomio = getEnemyDescription(ENEMY_TYPE.Trinomio);
        trinomio.attackType = attackType;
        trinomio.Name = attackType[0].ToString().ToUpper() + getRandomVowel() + "tring";
        trinomio.Tint = getRandomColor();
        trinomio.Health = getHealthForLevel(level);
        return trinomio;
    }

    static private EnemyDescription CreateRombin(int level, string attackType = Character.ATTACK_TYPE_PHYSICAL)
    {
        var rombin = getEnemyDescription(ENEMY_TYPE.Rombin);
        rombin.attackType = attackType;
        rombin.Name = attackType[0].ToString().ToUpper() + getRandomVowel() + "bing";
        rombin.Tint = getRandomColor();
        rombin.Health = getHealthForLevel(level);
        return rombin;
    }

    static EnemyDescription getEnemyDescription(ENEMY_TYPE type){
        // Find returns null when no template has this type, and the copy constructor then throws,
        // so each type requested needs an entry in the asset.
        return new EnemyDescription(EnemyFactoryDataResource.EnemyTypes.Find((description) => {return description.EnemyType == type;}));
    }

    public static ENEMY_TYPE getRandomEnemy()
    {
            Array values = System.Enum.GetValues(typeof(ENEMY_TYPE));
            System.Random random = new System.Random();
            // Next(n) returns 0 to n-1, so any enum value can be picked.
            return (ENEMY_TYPE)values.GetValue(random.Next(values.Length));
    }

    public static char getRandomVowel()
    {
        char[] vocales = { 'a', 'e', 'i', 'o', 'u' };
        // The int Range excludes its upper bound, giving indices 0 to 4.
        return vocales[UnityEngine.Random.Range(0, vocales.Length)];
    }

    public static Color getRandomColor()
    {
        float noise = 0.3f;
        // Each colour channel lies between 0.7 and 1.0, for example 0.7 + 0.5 * 0.3 = 0.85, and
        // alpha stays at 1.
        return new Color(1f-noise+UnityEngine.Random.value*noise, 1f - noise + UnityEngine.Random.value * noise, 1f - noise + UnityEngine.Random.value * noise, 1f);
    }

    public static string getRandomAttackType()
    {
        // Int Range excludes its upper bound, so any entry of availableAttackTypes can be picked.
        return Character.availableAttackTypes[UnityEngine.Random.Range(0, Character.availableAttackTypes.Length)];
    }

    public static float getHealthForLevel(int level)
    {
        // Level 1 gives 48 + 3 + 0.25 = 51.25, rounded to 51; level 4 gives 48 + 12 + 4 = 64;
        // level 10 gives 48 + 30 + 25 = 103.
        return Mathf.Round(48f + 3 * level + Mathf.Pow(level / 2f, 2f));
    }
}
