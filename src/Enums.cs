/// <summary>
/// What a card does when its sequence is repeated: damage, healing, or damage that heals.
/// </summary>
public enum CardType { Normal, Heal, Leech }

/// <summary>
/// Member names are the attack-type strings of Character (ATTACK_TYPE_PHYSICAL and the others).
/// </summary>
public enum AttackType { physical, magical, elemental }

public enum CardRarity { Common, Rare, Epic }

public enum ENEMY_TYPE { Poring, Cubito, Trinomio, Rombin }
