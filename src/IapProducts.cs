/// <summary>
/// The hint products; row i of the hint popup (i >= 1) sells products[i - 1].
/// </summary>
public static class IapProducts {
	/// <summary>
	/// The three arrays are parallel: index k pairs a product id, its hint count and its bonus
	/// label.
	/// </summary>
	private static readonly string[] products = { "hint_5", "hint_12", "hint_30" };
	private static readonly int[] counts = { 5, 12, 30 };
	private static readonly string[] bonuses = { "", "+20%", "+50%" };
	
	public static int NumHints {
		get { return products.Length; }
	}
	
	/// <summary>
	/// Takes the 1-based popup row, so Hint(1) is hint_5; row 0 or a row above NumHints throws.
	/// </summary>
	public static string Hint(int i) {
		return products[i - 1];
	}
	
	public static int GetHintCountFromProductId(string productId) {
		int i = System.Array.IndexOf(products, productId);
		// An unknown product id gives 0 hints.
		return i < 0 ? 0 : counts[i];
	}
	
	public static void GetHintCountAt(int i, out string countText, out string bonusText) {
		countText = counts[i - 1].ToString();
		bonusText = bonuses[i - 1];
	}
}
