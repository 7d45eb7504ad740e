public class IapProduct {
	/// <summary>
	/// Only the price text is kept; no numeric price is held here.
	/// </summary>
	public string localizedPriceString;
}
