/*
 * Each frame, moves the fluid's local y toward the point between minY and maxY set by the health
 * fraction, and moves the shown number toward the current health.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthStickAnimator : MonoBehaviour {

	public HealthManager healthManager;
	public Transform HealthFluid;
    public float maxY;
	public float minY;

	public Text number;
	public float movingLife;

    // Use this for initialization
    void Start () {

		movingLife = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// At half health the target y is midway between minY and maxY. At zero health it is minY.
		Vector3 newPosition = new Vector3(HealthFluid.localPosition.x,minY + healthManager.currentHealth / healthManager.initialHealth * (maxY-minY) ,HealthFluid.localPosition.z );
		HealthFluid.localPosition = Vector3.Lerp(HealthFluid.localPosition,newPosition,0.2f);
		movingLife = Mathf.Lerp (movingLife, healthManager.currentHealth, 0.5f);
		number.text = Mathf.FloorToInt (movingLife).ToString ();
	}
}
