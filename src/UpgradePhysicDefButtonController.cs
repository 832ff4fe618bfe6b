/*
 * Attaches UpgradesStoreManager.UpgradePhysicalDefense to this object's button and displays the
 * physical defense cost and level. Start sets the labels and listens to
 * OnPhysicalDefenseLevelChanged for changes. OnDestroy unsubscribes so the static event stops
 * reaching a destroyed object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UpgradePhysicDefButtonController : MonoBehaviour {
	
	public UnityEngine.UI.Text Cost;
	public UnityEngine.UI.Text Level;
	private static UnityEngine.Events.UnityAction runAfterPress;
	
	void Start() {
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(UpgradesStoreManager.UpgradePhysicalDefense);
		
		UpdateValues();
		
		UpgradesStoreManager.OnPhysicalDefenseLevelChanged += UpdateValues;
	}

	void OnDestroy() {
		UpgradesStoreManager.OnPhysicalDefenseLevelChanged -= UpdateValues;
	}
	
	private void UpdateValues(){
		Cost.text = UpgradesStoreManager.getPhysicalDefenseUpgradeCost ().ToString();
		Level.text = UpgradesStoreManager.getPhysicalDefenseLevel().ToString();
	}
}
