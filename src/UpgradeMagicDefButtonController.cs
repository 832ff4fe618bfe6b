/*
 * Hooks a button to UpgradesStoreManager.UpgradeMagicalDefense and shows the magical defense cost
 * and level. The labels refresh in Start and on each OnMagicalDefenseLevelChanged event, and the
 * handler is removed in OnDestroy.
 */
using UnityEngine;

public class UpgradeMagicDefButtonController : MonoBehaviour {
	
	public UnityEngine.UI.Text Cost;
	public UnityEngine.UI.Text Level;
	private static UnityEngine.Events.UnityAction runAfterPress;
	
	void Start() {
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(UpgradesStoreManager.UpgradeMagicalDefense);
		
		UpdateValues();
		
		UpgradesStoreManager.OnMagicalDefenseLevelChanged += UpdateValues;
	}

	void OnDestroy() {
		UpgradesStoreManager.OnMagicalDefenseLevelChanged -= UpdateValues;
	}
	
	private void UpdateValues(){
		Cost.text = UpgradesStoreManager.getMagicalDefenseUpgradeCost ().ToString();
		Level.text = UpgradesStoreManager.getMagicalDefenseLevel().ToString();
	}
}
