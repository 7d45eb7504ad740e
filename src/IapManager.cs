/// <summary>
/// In-app purchases through the platform store; the listener hears the store's answer.
/// </summary>
public class IapManager {
	private static IapManager instance;
	
	public static IapManager Instance {
		get { return instance ?? (instance = new IapManager()); }
	}
	
	public IapProduct ProductFromId(string productId) {
		return new IapProduct { localizedPriceString = Store.PriceOf(productId) };
	}
	
	public void BuyProduct(string productId, IapBuyListener listener) {
		Store.Purchase(productId, paid => {
			if(paid) listener.ProcessPurchase(productId);
			else listener.OnPurchaseFailed(productId);
		});
	}
}
