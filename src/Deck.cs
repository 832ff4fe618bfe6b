/*
 * Editor-created asset listing a deck's cards, and whether PlayerHand.Deal shuffles its copy of
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDeck", menuName = "SimonCG/Create New Deck", order = 2)]
public class Deck : ScriptableObject
{
    [SerializeField]
    public List<CardInfo> Cards;
    public bool Shuffle = true;

}
