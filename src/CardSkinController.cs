/*
 * Fills a card's visuals from its CardInfo. In debug mode it writes name, difficulty and logo and
 * shows one marker per element the card has; otherwise it sets only the front image. Element
 * markers are matched by index to ElementInfo.GetElementNames, so the serialized renderer list
 * must follow that order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CardSkinController : MonoBehaviour {

    public bool debugMode = false;

    [SerializeField]
    SpriteRenderer FrontImage;
    [SerializeField]
    UnityEngine.UI.Text Name;
    [SerializeField]
    UnityEngine.UI.Text Difficulty;
    [SerializeField]
	SpriteRenderer LogoSpriteRenderer;
	[SerializeField]
	List<SpriteRenderer> ElementSpriteRenderers;
	public void Refresh(CardInfo info){
        if (debugMode)
        {
            refreshName(info.Name);
            refreshLogo(info.Logo);
            refreshDifficulty(info.Difficulty.ToString());
            refreshElements(info.Elements);
        }
        else
        {
             refreshFrontImage(info.CardImage);
        }

    }
	void Start(){
		var elements = ElementInfo.GetElementNames();
		// Assumes GetElementNames returns at least as many names as there are renderers.
		for(int i = 0; i < ElementSpriteRenderers.Count; i++){
			ElementSpriteRenderers[i].sprite = ElementInfo.SpriteFromString(elements[i]);
		}
	}
	void refreshFrontImage(Sprite image){
        FrontImage.sprite = image;
    }
    void refreshName(string name){
        Name.text = name;
    }
    void refreshDifficulty(string dif){
        Difficulty.text = dif;
    }
    void refreshLogo(string LogoName){
        LogoSpriteRenderer.sprite = ElementInfo.LogoFromString(LogoName);
    }
	void refreshElements(List<string> elements){
		// Hides every marker first so a reused pooled card shows none left over from its previous
		// info.
		for(int i = 0; i < ElementSpriteRenderers.Count; i++){
			ElementSpriteRenderers[i].gameObject.SetActive(false);
		}
		var list = ElementInfo.GetElementNames();
		for(int i = 0; i < list.Count;i++){
			// Index i selects both the name and its renderer: if the card lists the second name,
			// renderer 1 is shown.
			if(elements.Contains(list[i])){
				ElementSpriteRenderers[i].gameObject.SetActive(true);
			}
		}
	}
}
