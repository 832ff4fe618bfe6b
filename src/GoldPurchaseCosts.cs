/*
 * Asset holding two integer lists: gold purchase costs in emeralds, and the gold granted per cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldPurchaseCosts : ScriptableObject
{
    [Header("Gold Purchase Costs (Emeralds)")]
    public List<int> goldPurchaseCosts = new List<int>();

    [Header("Gold Bounty per Emerald Cost")]
    public List<int> goldBounties = new List<int>();
}
