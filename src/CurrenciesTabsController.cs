/*
 * Builds the store's buy buttons inside one panel: one tab lists emerald packs bought with real
 * money and the other lists gold bought with emeralds. Each tab first clears the previous tab's
 * buttons, then creates one button per configured entry and wires its click to StoreManager. The
 * emerald tab also opens by itself once StoreManager reports it is initialized, because its
 * buttons are skipped entirely before then.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine.Events;

public class CurrenciesTabsController : MonoBehaviour {



	// Button to show the store
	public UnityEngine.UI.Button emeraldsButton;
	public UnityEngine.UI.Button goldButton;

	// Panel where consumables will be put
	public GameObject consumablePanel;

	// Button skin for consumables
	public GameObject emeraldConsumableButton;
	public GameObject goldConsumableButton;

	List<string> consumableEmeraldSkus;
	List<int> consumableGoldPurchaseCosts;
	List<int> consumableGoldBounties;


	void Awake(){
		StoreManager.OnStoreInitialized += selectEmeraldsTab;

		consumableEmeraldSkus = (Resources.Load("EmeraldPacks") as EmeraldPacks).emeraldPacks;
		consumableGoldPurchaseCosts = (Resources.Load("GoldPurchaseCosts") as GoldPurchaseCosts).goldPurchaseCosts;
		// Costs and bounties come from the same asset and are paired by index, so goldBounties
		// must hold at least as many entries as goldPurchaseCosts.
		consumableGoldBounties = (Resources.Load("GoldPurchaseCosts") as GoldPurchaseCosts).goldBounties;
		
		emeraldsButton.onClick.AddListener(selectEmeraldsTab);
		goldButton.onClick.AddListener(selectGoldTab);
	}

	void Start () {
	}

	void OnDestroy(){
		StoreManager.OnStoreInitialized -= selectEmeraldsTab;
	}

	public void selectEmeraldsTab(){
		removeCurrenciesBuyButtons();
		instantiateEmeraldButtons ();
	}

	public void selectGoldTab(){
		removeCurrenciesBuyButtons();
		instantiateGoldButtons();
	}

	public void removeCurrenciesBuyButtons(){
		List<UnityEngine.UI.Button> children = new List<UnityEngine.UI.Button>();

		// Only active buttons are collected, and only those tagged CurrenciesButton are removed.
		// Destroy takes effect at the end of the frame, so the old and new buttons exist together
		// until then.
		consumablePanel.GetComponentsInChildren<UnityEngine.UI.Button>(false, children);

		if ( children != null ){
			for (int i=0; i < children.Count; i++){
				if (children[i].tag == "CurrenciesButton"){
					Destroy (children[i].gameObject);
				}
			}
		}
	}

	public void instantiateEmeraldButtons(){
		StoreManager storeManager = StoreManager.instance;

		if ( storeManager.IsInitialized() ){
			for (int i=0; i < consumableEmeraldSkus.Count; i++){
				// productId is declared inside the loop, so each click listener captures its own
				// SKU rather than the last one.
				string productId = consumableEmeraldSkus[i];
				ProductMetadata metaData = storeManager.getProductMetadata(productId);

				GameObject newButton = Instantiate(emeraldConsumableButton, Vector3.zero, Quaternion.identity);
				// The third dot-separated part of the SKU is shown as the amount, so "a.b.50"
				// gives "E x 50". Every SKU therefore needs at least three parts.
				newButton.GetComponentsInChildren<UnityEngine.UI.Text>() [0].text = "E x "+consumableEmeraldSkus [i].Split ('.')[2];
				newButton.GetComponentsInChildren<UnityEngine.UI.Text>() [1].text = metaData.localizedPriceString;
				newButton.transform.SetParent (consumablePanel.transform, false);
				newButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { StoreManager.instance.BuyProductID(productId); });

			}
		}
	}


	public void instantiateGoldButtons(){
		StoreManager storeManager = StoreManager.instance;
		
		for (int i=0; i < consumableGoldPurchaseCosts.Count; i++){
			int emeraldAmount = consumableGoldPurchaseCosts[i];
			GameObject newButton = Instantiate(goldConsumableButton, Vector3.zero, Quaternion.identity);

			// The gold shown and granted is worked out by StoreManager from the bounty at the same
			// index, while the emerald cost is used unchanged.
			int goldAmount = storeManager.getGoldToPurchaseForBounty( consumableGoldBounties[i]);

			newButton.GetComponentsInChildren<UnityEngine.UI.Text>() [0].text = "G x "+goldAmount.ToString();
			newButton.GetComponentsInChildren<UnityEngine.UI.Text>() [1].text = "E"+emeraldAmount.ToString();
			newButton.transform.SetParent (consumablePanel.transform, false);
			newButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { storeManager.buyGoldWithEmeralds(goldAmount,emeraldAmount); });

		}
	}


}
