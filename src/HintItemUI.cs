/*
 * Fills one hint row from its index: row 0 shows the ad sprite, a count of 1 and no price, while
 * other rows take count and bonus text from IapProducts and the localized price from IapManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintItemUI : MonoBehaviour {
	public TextControl countText;
	
	public TextControl countText2;
	
	public ButtonControl button;
	public Image buttonBg;
	public TextControl buttonText;
	public Image bestIcon;
	
	public Sprite adsBtnSprite;
	public Sprite bestBtnSprite;
	
	public void Init(int index, System.Action<int> onClick, bool ready) {
		// Reset first so that only row 2, which also gets the best sprite, shows the icon.
		bestIcon.enabled = false;
		
		if(index == 0) {
			buttonBg.sprite = adsBtnSprite;
			buttonText.text = string.Empty;
			
			countText.number = 1;
			countText2.text = string.Empty;
		}
		else {
			if(index == 2) {
				buttonBg.sprite = bestBtnSprite;
				bestIcon.enabled = true;
			}
			
			string countStr, bonusStr;
			IapProducts.GetHintCountAt(index, out countStr, out bonusStr);
			countText.text = countStr;
			countText2.text = bonusStr;
			
			IapProduct product = IapManager.Instance.ProductFromId(IapProducts.Hint(index));
			buttonText.text = product.localizedPriceString;
		}
		
		// The click handler receives this row's index back.
		button.Button.interactable = ready;
		button.OnClick(() => onClick(index));
	}
}
