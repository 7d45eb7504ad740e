/*
 * Lists one rewarded-ad row at index 0 and IapProducts.NumHints purchase rows after it. A finished
 * ad adds one hint; purchases go through IapManager with this popup as listener, which adds the
 * product's hint count and hides the wait popup.
 */
using UnityEngine;

public class GetHintPopup : MonoBehaviour, IapBuyListener {
	public ListWithPrefabUI itemListUI;
	public ButtonControl closeBtn;
	
	public void Show() {
		gameObject.SetActive(true);
		
		closeBtn.OnClick(OnCloseBtn);
		
		itemListUI.SetListSize(IapProducts.NumHints + 1);
		
		for(int i = 0; i <= IapProducts.NumHints; ++i) {
			// 1件だけリワード広告
			itemListUI.SetItemAt<HintItemUI>(i, item => {
				bool ready = true;
				// The ad row is disabled while no ad is loaded or while the player still holds a
				// hint.
				if(i == 0) {
					if(!AdsHelper.rewardedAd.IsLoaded) ready = false;
					else if(LevelPlayData.HintCount > 0) ready = false;
				}
				item.Init(i, OnClick, ready);
			});
		}
	}
	
	private void OnCloseBtn() {
		gameObject.SetActive(false);
	}
	
	private void OnClick(int index) {
		if(index == 0) {
			// The popup closes on any ad result, but a hint is granted only on Finished.
			AdsHelper.rewardedAd.Show(result => {
				OnCloseBtn();
				if(result == AdsHelper.Result.Finished) {
					LevelPlayData.AddHintCount(1);
				}
			});
		}
		else {
			WaitPopup.Show();
			IapManager.Instance.BuyProduct(IapProducts.Hint(index), this);
		}
	}
	
	void IapBuyListener.ProcessPurchase (string productId) {
		LevelPlayData.AddHintCount(IapProducts.GetHintCountFromProductId(productId));
		WaitPopup.Hide();
	}
	
	void IapBuyListener.OnPurchaseFailed (string productId) {
		WaitPopup.Hide();
	}
}
