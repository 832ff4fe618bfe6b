/*
 * Wires a button to UpgradesStoreManager.UpgradeElementalDefense and keeps its Cost and Level
 * labels current. They are set once in Start and again whenever OnElementalDefenseLevelChanged
 * fires, until OnDestroy removes the handler from the static event.
 */
using UnityEngine;

public class UpgradeElemDefButtonController : MonoBehaviour {
	
	public UnityEngine.UI.Text Cost;
	public UnityEngine.UI.Text Level;
	private static UnityEngine.Events.UnityAction runAfterPress;
	
	void Start() {
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(UpgradesStoreManager.UpgradeElementalDefense);
		
		UpdateValues();
		
		UpgradesStoreManager.OnElementalDefenseLevelChanged += UpdateValues;
	}

	void OnDestroy() {
		UpgradesStoreManager.OnElementalDefenseLevelChanged -= UpdateValues;
	}
	
	private void UpdateValues(){
		Cost.text = UpgradesStoreManager.getElementalDefenseUpgradeCost ().ToString();
		Level.text = UpgradesStoreManager.getElementalDefenseLevel().ToString();
	}
}
