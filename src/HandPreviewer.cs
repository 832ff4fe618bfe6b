/*
 * Draws editor wire boxes for the sibling PlayerHand's starting cards, laid out the way the hand
 * spaces them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HandPreviewer : MonoBehaviour
{
    public float GizmoSize = 1;
    private PlayerHand Hand;

    void Awake()
    {
        Hand = GetComponent<PlayerHand>();
    }

    void OnDrawGizmos()
    {
        for (int n = 0; n < Hand.startingCards; n++)
        {
            // For example, with 3 cards and a spacing of 2, the offsets are -2, 0 and 2, centred
            // on the transform.
            float offset = n * Hand.horizontalSpace - ((Hand.startingCards * Hand.horizontalSpace) / 2) + (Hand.horizontalSpace / 2f);

            Gizmos.DrawWireCube(transform.position + Vector3.right * offset,new Vector3(1.2f * GizmoSize, 1.8f * GizmoSize, 0));
        }
    }
}
