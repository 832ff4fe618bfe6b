/*
 * Animates a tappable element by fading its glowObject sprite in and out while it jumps jumpHeight
 * up and back down in local space; animate starts both effects and waits for both to end. A reset
 * requested through resetAndJump is noticed by the running jump loop. While rising, the element
 * snaps back to originalLocalPos and restarts the rise; while falling, it starts a fresh jump.
 * After landing, the one-shot jumpAnimCallback runs and is cleared, and jumpRunning goes false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElementController : MonoBehaviour
{
    public GameObject glowObject;
    public bool jumpRunning = false;
    public bool resetJump = false;
    public Vector3 originalLocalPos;
    public Simon.SequenceAnimDelegate jumpAnimCallback;
    public string onTapSoundEvent;

    public float jumpHeight = 50f;
    public float jumpIncrement = 5f;

    public float glowDuration = 0.5f;

    void Start()
    {
        // Captured once at Start; every reset during a rise snaps the element back to this
        // position.
        originalLocalPos = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
    }

    public void setJumpAnimCallback(Simon.SequenceAnimDelegate jumpAnimCallback) {
        this.jumpAnimCallback = jumpAnimCallback;
    }

    /// <summary>
    /// Both coroutines start in the same frame; yielding on one and then the other waits until both
    /// have finished.
    /// </summary>
    public IEnumerator animate()
    {
        Coroutine glow = StartCoroutine( doGlow() );
        Coroutine jumpAnim = StartCoroutine( jump() );

        yield return glow;
        yield return jumpAnim;
    }

    public IEnumerator jump()
    {
        jumpRunning = true;
        yield return StartCoroutine( goUp() );
        yield return StartCoroutine( goDown() );
    }

    public IEnumerator doGlow()
    {
        yield return StartCoroutine( glow() );
        yield return StartCoroutine( fade() );
    }

    public void resetAndJump() {
        resetJump = true;
    }

    IEnumerator goUp()
    {
        SoundManager.play(onTapSoundEvent);

        // The target is measured from the current position, so a jump that starts away from
        // originalLocalPos rises from where the element is.
        Vector3 target = new Vector3(transform.localPosition.x, transform.localPosition.y + jumpHeight, transform.localPosition.z);
        float factor = 0;
        while (Vector3.Distance(transform.localPosition, target) > 0.0f)
        {
            if (resetJump)
            {
                factor = 0;
                transform.localPosition = originalLocalPos;
                target = new Vector3(originalLocalPos.x, originalLocalPos.y + jumpHeight, originalLocalPos.z);
                resetJump = false;
            }

            // factor grows by jumpIncrement per second and is capped at 1. With 5 at 60 fps, it
            // gains about 0.083 per frame and reaches 1 after 12 frames, when Lerp lands exactly
            // on the target and the loop ends.
            factor = Mathf.Min(factor + jumpIncrement * Time.deltaTime, 1);
            gameObject.transform.localPosition = Vector3.Lerp(transform.localPosition, target, factor);
            yield return null;
        }
        gameObject.transform.localPosition = target;
    }

    IEnumerator goDown()
    {

        Vector3 target = new Vector3(transform.localPosition.x, transform.localPosition.y - jumpHeight, transform.localPosition.z);
        float factor = 0;

        while (Vector3.Distance(transform.localPosition, target) > 0.0f)
        {
            if (resetJump)
            {
                // A reset while descending starts a new full jump, which plays the tap sound
                // again and lands in place of this descent.
                yield return StartCoroutine( jump() );
                yield break;
            }

            factor = Mathf.Min(factor + jumpIncrement * Time.deltaTime, 1);
            gameObject.transform.localPosition = Vector3.Lerp(transform.localPosition, target, factor);
            yield return null;
        }
        gameObject.transform.localPosition = target;

        // Called once and then cleared, so a later jump without a new callback does not fire it
        // again.
        if (jumpAnimCallback != null) {
            jumpAnimCallback();
            jumpAnimCallback = null;
        }
        jumpRunning = false;
    }

    IEnumerator glow()
    {
        SpriteRenderer sprite = glowObject.GetComponent<SpriteRenderer>();
        float accTime = 0f;

        while (sprite.color.a < 1f) {
            Color temporalSpriteColor = sprite.color;
            // Alpha rises over half of glowDuration, for example 0.25 s for 0.5. Mathf.Lerp clamps
            // its t to 1, so alpha reaches 1 exactly and the loop ends.
            temporalSpriteColor.a = Mathf.Lerp(0f, 1f, accTime / (glowDuration/2) );
            sprite.color = temporalSpriteColor;
            accTime += Time.deltaTime;

            yield return null;
        }
    }
    
    IEnumerator fade()
    {
        SpriteRenderer sprite = glowObject.GetComponent<SpriteRenderer>();
        float accTime = 0f;

        while (sprite.color.a > 0f) {
            Color temporalSpriteColor = sprite.color;
            // Mirrors glow: alpha falls from 1 to 0 over the other half of glowDuration and stops
            // at exactly 0.
            temporalSpriteColor.a = Mathf.Lerp(1f, 0f, accTime / (glowDuration/2) );
            sprite.color = temporalSpriteColor;
            accTime += Time.deltaTime;
            
            yield return null;
        }
    }
}
