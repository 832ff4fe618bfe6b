/*
 * Asset created from the editor's Create menu, holding one card's display and combat data as plain
 * serialized fields.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewCardData", menuName = "SimonCG/Create New Card", order = 1)]
public class CardInfo : ScriptableObject
{
    /// <summary>
    /// Default shown until a name is set on the asset.
    /// </summary>
    public string Name = "Null Name";
    public Sprite CardImage;
    public CardType Type;
    public AttackType AttackType;
    public int Difficulty = 1;
    public float Damage;
    public CardRarity rarity;
    public List<string> Elements;
    public string Logo;

    private void OnEnable()
    {
    }

}
