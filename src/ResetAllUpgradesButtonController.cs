/*
 * Wires the attached Button's click to UpgradesStoreManager.ResetAllUpgrades.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetAllUpgradesButtonController : MonoBehaviour {
	private void Start(){
		GetComponent<Button>().onClick.AddListener(UpgradesStoreManager.ResetAllUpgrades);
	}
}
