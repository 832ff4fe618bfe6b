/*
 * Keeps a static pool of card objects built on first use from the ModelCard prefab, sized by
 * Config's CardPoolCount. Pooled cards sit under an inactive container that survives scene loads,
 * which hides them. CreateCard takes a card from the front of the pool, or instantiates a new one
 * if the pool is empty, detaches and configures it; ReturnCard appends it to the end again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardPool
{
    static bool Initialized = false;
    static List<GameObject> Pool = new List<GameObject>();
    static GameObject CardPoolContainer;
    public static GameObject CreateCard(CardInfo Info, Vector3 Position, float Rotation, bool Flipped, int Layer)
    {
        // Builds the pool on the first call; later calls do nothing.
        CreatePool();
        GameObject card = getCard();
        card.SetActive(true);
        card.transform.position = Position;
        Card script = card.GetComponent<Card>();
        script.Info = Info;
        script.cardSkin.Refresh(Info);
        // Each stack depth gets its own sorting layer, e.g. Layer 2 gives "Card2".
        script.DefaultLayer = "Card" + Layer;
        script.TargetPosition = Position;
        script.TargetRotation = Rotation;
        if (Flipped)
        {
            script.FaceUp();
        }
        // Detaching from the inactive container makes the card visible again.
        card.transform.SetParent(null);
        script.Layer = Layer;
        script.ResetLayer();
        return card;
    }

    /// <summary>
    /// The card is not deactivated here; parenting under the inactive container hides it. This
    /// needs CreatePool to have run, since the container must exist.
    /// </summary>
    public static void ReturnCard(GameObject card)
    {
        Pool.Add(card);
        card.transform.SetParent(CardPoolContainer.transform);
    }
    static GameObject getCard()
    {
        if (Pool.Count == 0)
        {
            Debug.Log("Card Pool empty. Creating additional card!");
            // Instantiate a card
            return GameObject.Instantiate(Resources.Load("Prefabs/ModelCard")) as GameObject;
        }

        // Taking from the front and returning to the end rotates cards in first-in, first-out
        // order.
        GameObject card = Pool[0];
        Pool.RemoveAt(0);
        card.transform.SetParent(null);
        return card;
    }

    public static void CreatePool()
    {
        if (!Initialized)
        {
            CardPoolContainer = new GameObject("CardPoolContainer");
            GameObject.DontDestroyOnLoad(CardPoolContainer);
            // An inactive parent makes every pooled child inactive in the hierarchy.
            CardPoolContainer.SetActive(false);
            int NumberOfCards = (Resources.Load("Config") as ConfigFile).CardPoolCount;
            for (int i = 0; i < NumberOfCards; i++)
            {
                GameObject card = GameObject.Instantiate(Resources.Load("Prefabs/ModelCard")) as GameObject;
                Pool.Add(card);
                card.transform.SetParent(CardPoolContainer.transform);
            }
            Initialized = true;
        }
    }
}
