/// <summary>
/// The game's two ads: the interstitial shown between screens and the rewarded video.
/// </summary>
public static class AdsHelper
{
	public enum Result
	{
		Finished,
		Skipped,
		Failed,
	}
	
	public static AdsProvider normalAd = new AdmobInterstitialAd();
	public static AdsProvider rewardedAd = new UnityAdsHelper("rewardedVideo");

	// The rewarded video starts loading at once, so the hint popup can offer it.
	static AdsHelper()
	{
		rewardedAd.StartLoad();
	}
}
