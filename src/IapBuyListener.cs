/// <summary>
/// Receives the product id of each purchase that went through or failed.
/// </summary>
public interface IapBuyListener {
	void ProcessPurchase(string productId);
	void OnPurchaseFailed(string productId);
}
