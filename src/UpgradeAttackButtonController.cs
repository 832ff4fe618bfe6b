/*
 * Binds one button to UpgradesStoreManager.UpgradeDamage and shows that upgrade's cost and current
 * level. The labels are filled in Start and refreshed on each OnDamageLevelChanged event.
 * OnDestroy unsubscribes so the static event no longer holds this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class UpgradeAttackButtonController : MonoBehaviour {


	public UnityEngine.UI.Text Cost;
	public UnityEngine.UI.Text Level;
	private static UnityEngine.Events.UnityAction runAfterPress;
	
	void Start() {
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(UpgradesStoreManager.UpgradeDamage);
		
		UpdateValues();
		
		UpgradesStoreManager.OnDamageLevelChanged += UpdateValues;
	}

	void OnDestroy() {
		UpgradesStoreManager.OnDamageLevelChanged -= UpdateValues;
	}
	
	private void UpdateValues(){
		Cost.text = UpgradesStoreManager.getDamageUpgradeCost ().ToString();
		Level.text = UpgradesStoreManager.getDamageLevel().ToString();
	}
}
