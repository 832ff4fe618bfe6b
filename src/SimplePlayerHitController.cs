/*
 * Shows the damage the player took as text that slides right and fades out, and plays a hit sound.
 * setDamage sets the text and restarts the animation. initializeHud returns the HUD to the
 * position captured in Start at full opacity, both before and after each run.
 */
using UnityEngine;
using System.Collections;

public class SimplePlayerHitController : MonoBehaviour {

	public GameObject damageHud;

	const float TRANSITION_FADE = 0.1f;
	const float TRANSITION_MOVE = 0.1f;


	Vector3 originalPosition;

	void Start() {
		originalPosition = new Vector3 (damageHud.transform.localPosition.x,damageHud.transform.localPosition.y,damageHud.transform.localPosition.z);
	}

	/**
	 * Initializes and displays damage on screen
	 **/
	public void setDamage(float damage){
		damageHud.GetComponentInChildren<UnityEngine.UI.Text> ().text = damage.ToString ();

		SoundManager.play("player_got_hit");

		// A hit still showing is dropped, so its end does not hide the new one.
		StopAllCoroutines();
		StartCoroutine(animateDamage(damage));

	}

	/**
	 * Moves the damage HUD to the right, until it disappears off screen
	 */
	public IEnumerator animateDamage(float damage){
		damageHud.SetActive (true);

		UnityEngine.UI.Text damageText = damageHud.GetComponentInChildren<UnityEngine.UI.Text>();

		Vector3 positionBeforeFade = new Vector3(300, 0, damageHud.transform.localPosition.z);
		Vector3 positionBeforeDissapear = new Vector3(600, 0, damageHud.transform.localPosition.z);

		initializeHud ();

		while ( Vector3.Distance(damageHud.transform.localPosition, positionBeforeDissapear) > 0.1 ){
			// Each frame covers a tenth of the remaining distance to x = 600: from x = 0 it goes
			// to 60, then 114, then 162.6. The loop ends once the HUD is within 0.1 units of the
			// target, and y is pinned to 0 throughout.
			damageHud.transform.localPosition = Vector3.Lerp (damageHud.transform.localPosition, positionBeforeDissapear, TRANSITION_MOVE);
			damageHud.transform.localPosition = new Vector3 (damageHud.transform.localPosition.x, 0,damageHud.transform.localPosition.z);

			if ( damageHud.transform.localPosition.x > positionBeforeFade.x ){
				Color newColor = damageText.color;
				// Past x = 300 the alpha drops by 30 percent each frame (1, 0.7, 0.49, and so on),
				// and the text color is forced to black.
				damageText.color = new Color(0, 0, 0, Mathf.Lerp(newColor.a, 0, TRANSITION_FADE*3));
			}

			yield return null;
		}

		damageHud.SetActive (false);

		initializeHud ();

		yield return null;
	}

	/**
	 * initialize damage Hud
	 **/
	public void initializeHud(){

		UnityEngine.UI.Text damageText = damageHud.GetComponentInChildren<UnityEngine.UI.Text>();

		damageText.color = new Color(0, 0, 0, 1);

		damageHud.transform.localPosition = originalPosition;

	}

}
