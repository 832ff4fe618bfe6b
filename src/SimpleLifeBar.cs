using UnityEngine;

/// <summary>
/// Scales the bar horizontally to display health as a fraction of the initial health.
/// </summary>
public class SimpleLifeBar : MonoBehaviour {
	
	public HealthManager manager;
	/** Current display value, will fill according to manager current health **/
	public float value;

	void Start (){
		value = manager.initialHealth;
	}

	void Update () {
		// Each frame closes half the remaining gap, e.g. 100 toward 60 gives 80, then 70, then 65.
		value = Mathf.Lerp(value, manager.currentHealth, 0.5f);
		transform.localScale = new Vector3(value/manager.initialHealth, 1, 1);
	}
}
