/*
 * Connects a button to UpgradesStoreManager.UpgradeHealth and displays the health upgrade's cost
 * and level. Start fills both labels and subscribes to OnHealthLevelChanged for later updates, and
 * OnDestroy drops that subscription.
 */
using UnityEngine;


public class UpgradeHealthButtonController : MonoBehaviour {
	
	
	public UnityEngine.UI.Text Cost;
	public UnityEngine.UI.Text Level;
	private static UnityEngine.Events.UnityAction runAfterPress;
	
	void Start() {
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(UpgradesStoreManager.UpgradeHealth);
		
		UpdateValues();
		
		UpgradesStoreManager.OnHealthLevelChanged += UpdateValues;
	}

	void OnDestroy() {
		UpgradesStoreManager.OnHealthLevelChanged -= UpdateValues;
	}
	
	private void UpdateValues(){
		Cost.text = UpgradesStoreManager.getHealthUpgradeCost ().ToString();
		Level.text = UpgradesStoreManager.getHealthLevel().ToString();
	}
}
