/*
 * Handles the visual side of an enemy being hit. While shaking is on, Update jitters the object;
 * otherwise it keeps the object at its start position. showDamage floats the value stored by
 * setDamage upward on the hud text and fades it once it is above y 450. OnAnimationEnds restores
 * the object and hud to their start state and notifies OnHitAnimationEnds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyHitEvents : MonoBehaviour
{

    public delegate void HitAnimationDelegate();
    private float damage;
    private bool shouldShake = false;
    public float shakeAmount = 1.0f;

    private Vector3 originalPosition;
    private Vector3 hudOriginalPosition;

    public HitAnimationDelegate OnHitAnimationEnds;

    public GameObject hud;

    void Start()
    {
        // Both positions are captured once at Start and serve as reset targets.
        this.originalPosition = transform.position;
        this.hudOriginalPosition = hud.transform.localPosition;
    }

    public void setDamage(float damage)
    {
        this.damage = damage;
    }

    public void startShake()
    {
        this.shouldShake = true;
    }

    public void stopShake()
    {
        this.shouldShake = false;
    }

    public void playEnemyHitSound() {
        SoundManager.play("enemy_got_hit");
    }

    public void OnAnimationEnds()
    {
        transform.position = originalPosition;
        hud.SetActive(false);
        // The hud is reset to its local origin and to opaque black, so the next showDamage starts
        // from the same state.
        hud.transform.localPosition = new Vector3(0, 0, hud.transform.localPosition.z);
        hud.GetComponent<Text>().color = new Color(0, 0, 0, 1);

        if (OnHitAnimationEnds != null)
        {
            OnHitAnimationEnds();
        }
    }

    public void showDamage()
    {
        StartCoroutine( runDamageAnimation() );
    }

    public IEnumerator runDamageAnimation()
    {
        hud.GetComponent<Text>().text = damage.ToString();

        // Fading begins once the text passes local y 450 on its way toward 600.
        Vector3 positionBeforeFade = new Vector3(0, 450, hud.transform.localPosition.z);
        Vector3 positionBeforeDissapear = new Vector3(0, 600, hud.transform.localPosition.z);

        hud.SetActive(true);

        while (Vector3.Distance(hud.transform.localPosition, positionBeforeDissapear) > 0.1f)
        {
            // Moves 10% of the remaining gap each frame, which only approaches the target, so the
            // loop ends within 0.1 of it.
            hud.transform.localPosition = Vector3.Lerp(hud.transform.localPosition, positionBeforeDissapear, 0.1f);
            hud.transform.localPosition = new Vector3(0, hud.transform.localPosition.y, hud.transform.localPosition.z);

            if (hud.transform.localPosition.y > positionBeforeFade.y)
            {
                Color temporalSpriteColor = hud.GetComponent<Text>().color;
                // Each frame cuts alpha by 30% and forces the color to black; for example, 1
                // becomes 0.7, then 0.49.
                hud.GetComponent<Text>().color = new Color(0, 0, 0, Mathf.Lerp(temporalSpriteColor.a, 0, 0.3f));
            }
            yield return null;
        }
    }

    public void Update()
    {
        if (shouldShake) {
            // The offset is added to the current position rather than the original one, so the
            // object wanders frame by frame until stopShake, and the next frame then snaps it
            // back.
            Vector3 shakeOffset = Random.insideUnitSphere * this.shakeAmount;
            Vector3 currentPosition = transform.position;
            transform.position = new Vector3(currentPosition.x + shakeOffset.x, currentPosition.y + shakeOffset.y, currentPosition.z);
        } else {
            transform.position = this.originalPosition;
        }
    }

}
