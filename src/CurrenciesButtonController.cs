/*
 * Shows the player's gold and emerald counts, read from PlayerPrefs, and flips one button between
 * an upgrade panel and a currencies panel. The counts are redrawn whenever ProvisionManager raises
 * a change event. The subscriptions made in Start are removed in OnDestroy, so the static events
 * stop calling a destroyed object.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public class CurrenciesButtonController : MonoBehaviour {




	public UnityEngine.UI.Text EmeraldValue;
	public UnityEngine.UI.Text GoldValue;

	public GameObject upgradePanel;
	public GameObject currenciesPanel;

	public UnityEngine.UI.Button currenciesButton;

	// Use this for initialization
	void Start () {
		
		ProvisionManager.OnGoldChanged += refresh;
		ProvisionManager.OnEmeraldChanged += refresh;

		refresh();

		currenciesButton.onClick.AddListener(toggle);

		upgradePanel.SetActive(true);
		currenciesPanel.SetActive(false);
		
	}

	void OnDestroy() {
		ProvisionManager.OnGoldChanged -= refresh;
		ProvisionManager.OnEmeraldChanged -= refresh;
	}

	private void refresh(){

		if(GoldValue)
			GoldValue.text = "G x "+PlayerPrefs.GetInt("gold").ToString();
		if(EmeraldValue)
			EmeraldValue.text = "E x "+PlayerPrefs.GetInt("emeralds").ToString();
	}

	public void toggle(){

		// Takes the third Text under this object, in hierarchy order, as the button label, so
		// reordering the children changes which text gets "<" or "+".
		UnityEngine.UI.Text buttonText = gameObject.GetComponentsInChildren<UnityEngine.UI.Text>()[2];

		if ( upgradePanel.activeInHierarchy ){
			upgradePanel.SetActive(false);
			currenciesPanel.SetActive(true);
			buttonText.text = "<";
		} else {
			upgradePanel.SetActive(true);
			currenciesPanel.SetActive(false);
			buttonText.text = "+";
		}

	}
	
}
