/*
 * Rotates the sprite around the vertical axis at angularVelocity, scaled each frame by a factor
 * that swings between initialVelocityFactor and finalVelocityFactor.
 */
using UnityEngine;

public class SpinnerController : MonoBehaviour
{
    public SpriteRenderer spinner;

    private float totalRotation;
    public float transitionedTime;

    private bool increasing;
    private bool decreasing;

    public float initialVelocityFactor = 1f;
    public float finalVelocityFactor = 5f;
    public float transitionTime = 3f;
    public float currentFactor = 1f;
    public float angularVelocity = 90f;

    // Use this for initialization
    void Start()
    {
        if (initialVelocityFactor > finalVelocityFactor)
        {
            increasing = false;
            decreasing = true;
        }
        else
        {
            increasing = true;
            decreasing = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Oscillate the velocity factor between the initial and final values
        transitionedTime += Time.deltaTime;
        // The angle runs from 0 to 180 degrees over transitionTime. The factor therefore peaks at
        // the midpoint. With the defaults of 3 s, 1 and 5, at 1.5 s the sine is 1 and the factor
        // is 5.
        float angle = Mathf.Deg2Rad * (transitionedTime * 180f / transitionTime);
        float progress = Mathf.Abs(Mathf.Sin(angle));
        currentFactor = initialVelocityFactor + progress * (finalVelocityFactor - initialVelocityFactor);

        // The reset happens just past 180 degrees, where the sine is near 0, so the factor barely
        // jumps.
        if (transitionedTime > transitionTime)
        {
            transitionedTime = 0f;
        }

        //Rotate the spinner around the vertical axis
        float currentAngle = spinner.transform.rotation.eulerAngles.y;
        // Scaling by frame time makes the speed per second. At 90 degrees per second and a factor
        // of 5, the sprite turns 450 degrees per second.
        float deltaAngle = Time.deltaTime * angularVelocity * currentFactor;
        spinner.transform.rotation = Quaternion.AngleAxis(currentAngle + deltaAngle, Vector3.up);

        totalRotation += Time.deltaTime * angularVelocity;
        if (totalRotation > 360f)
        {
            totalRotation = 0f;
        }
    }
}
