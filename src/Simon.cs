using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Charges a played card: shows a sequence of the card's elements, then checks the player's taps
/// against it. Every step right applies the card; a wrong element ends the hand with no effect.
/// </summary>
public class Simon : MonoBehaviour
{
    public delegate void SequenceAnimDelegate();

    public SimonaSimonAnimationController simona;
    public float pauseBetweenSteps = 0.25f;

    private Card card;
    private List<string> sequence = new List<string>();
    private int step;
    private bool showing;

    public void initializeSequence(Card card)
    {
        this.card = card;
        sequence.Clear();
        // Difficulty steps, each a random element of the card.
        for (int i = 0; i < card.Info.Difficulty; i++)
        {
            sequence.Add(card.Info.Elements[Random.Range(0, card.Info.Elements.Count)]);
        }
        step = 0;
        showing = true;
        StartCoroutine(showStep());
    }

    /// <summary>
    /// Simona turns to the step's element and the element glows and jumps; its landing starts the
    /// next step, after a pause so that an element repeated in a row jumps again.
    /// </summary>
    IEnumerator showStep()
    {
        yield return new WaitForSeconds(pauseBetweenSteps);
        if (step == sequence.Count)
        {
            // The whole sequence was shown: the player repeats it from the first step.
            step = 0;
            showing = false;
            simona.transitionToIdleSprite();
            yield break;
        }
        ElementController element = getElement(sequence[step]);
        simona.transitionToSprite("Element" + sequence[step]);
        element.setJumpAnimCallback(delegate
        {
            step++;
            StartCoroutine(showStep());
        });
        element.StartCoroutine(element.animate());
    }

    void Update()
    {
        if (showing || card == null || !Input.GetMouseButtonDown(0))
            return;

        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit2D = Physics2D.Raycast(pos, Vector2.zero);
        if (hit2D.collider == null || !hit2D.collider.tag.StartsWith("Element"))
            return;

        ElementController element = hit2D.collider.GetComponent<ElementController>();
        Card playedCard = card;
        if (hit2D.collider.tag != "Element" + sequence[step])
        {
            // A wrong element fails the card; the hand ends once the element lands.
            card = null;
            simona.transitionToFailSprite();
            element.setJumpAnimCallback(delegate { BattleManager.PlayerTurnLoad(); });
        }
        else if (++step == sequence.Count)
        {
            card = null;
            element.setJumpAnimCallback(delegate { BattleManager.EnemyHitLoad(playedCard); });
        }

        if (element.jumpRunning)
            element.resetAndJump();
        else
            element.StartCoroutine(element.jump());
    }

    ElementController getElement(string elementName)
    {
        foreach (ElementController element in GetComponentsInChildren<ElementController>())
        {
            if (element.tag == "Element" + elementName)
                return element;
        }
        return null;
    }
}
