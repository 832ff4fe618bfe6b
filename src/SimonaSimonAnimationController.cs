/*
 * Flips a sprite around the Y axis like a card, swapping its image halfway, in a coroutine that
 * steps once per frame. transitionToSprite finds the target by reflection, reading the public
 * field named after the tag plus "Sprite", so tags must match those field names, such as
 * "ElementFire". The fail sprite is applied at once, and the idle sprite resets the rotation to
 * zero with no animation.
 */
using UnityEngine;
using System.Collections;

public class SimonaSimonAnimationController : MonoBehaviour {

	public Sprite ElementWaterSprite;
	public Sprite ElementLightSprite;
	public Sprite ElementDarkSprite;
	public Sprite ElementAirSprite;
	public Sprite ElementFireSprite;
	public Sprite ElementEarthSprite;
	public Sprite idleSprite;
	public Sprite failSprite;

	public SpriteRenderer spriteRenderer;

	public  float angularVelocity = 2880f;


	public void transitionToSprite (string elementTag){
		Debug.Log("Rotation "+transform.rotation.eulerAngles.y);
		Sprite spriteTo = (Sprite) typeof(SimonaSimonAnimationController).GetField(elementTag+"Sprite").GetValue(this);
		if (spriteTo != null) {
			StartCoroutine (runTransition (spriteTo));
		}
	}

	public void transitionToFailSprite (){
		StartCoroutine (runTransition(failSprite));
	}

	public void transitionToIdleSprite (){
		spriteRenderer.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
		spriteRenderer.sprite = idleSprite;
	}
		
	IEnumerator runTransition (Sprite spriteTo){
		Debug.Log("Starting with angle" +spriteRenderer.transform.rotation.eulerAngles.y);
		bool switchedSprite = false;
		bool finishedTransition = false;
		float switchSpriteAtAngle = 90f;
		float finishTransitionAtAngle = 180f;

		// If image is behind, transition to sprite on the remainig part
		if (spriteRenderer.transform.rotation.eulerAngles.y > 90f) {
			switchSpriteAtAngle = 270f;
			finishTransitionAtAngle = 360f;
		}


		while (!finishedTransition) {
			if (spriteTo == failSprite) {
				spriteRenderer.sprite = spriteTo;
				switchedSprite = true;
				finishedTransition = true;
				yield return null;
				continue;
			}

			float currentAngle = spriteRenderer.transform.rotation.eulerAngles.y;
			// At 2880 degrees per second and 60 frames per second, each step is 48 degrees.
			// Starting from 0, the angle goes 48, then 96 (the sprite is swapped), then 144, then
			// clamps at 180 and stops.
			float newAngle = currentAngle + Time.deltaTime * angularVelocity;
			newAngle = newAngle > finishTransitionAtAngle ? finishTransitionAtAngle : newAngle;
			spriteRenderer.transform.rotation = Quaternion.AngleAxis(newAngle, Vector3.up);
		
			// Wait half of the angle to change the image
			if (newAngle >= switchSpriteAtAngle && !switchedSprite) {
				spriteRenderer.sprite = spriteTo;
				switchedSprite = true;
			}

			// Finish if the target angle is reached
			if (newAngle >= finishTransitionAtAngle) {
				finishedTransition = true;
			} 
			yield return null;
		}
		yield return null;
	}



}
