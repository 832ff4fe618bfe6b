/*
 * Asset holding the product ID strings of the emerald packs offered.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmeraldPacks : ScriptableObject {
	[Header("Emerald Packs Product IDs")]
	public List<string> emeraldPacks = new List<string> ();
}
