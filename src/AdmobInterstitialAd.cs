/*
 * Keeps one Admob interstitial behind the AdsProvider calls. StartLoad builds a new ad from the
 * unit id in GameResources data, and its loaded event turns loading into loaded. Show then spends
 * that state, and the close event hands the stored action Finished once.
 */
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Admob interstitial. An ad is shown once; the next StartLoad builds a fresh one.
/// </summary>
public class AdmobInterstitialAd : AdsProvider
{
	private InterstitialAd interstitial;
	private bool loading;
	private bool loaded;
	private Action<AdsHelper.Result> onResult;

	public bool IsLoading { get { return loading; } }
	public bool IsLoaded { get { return loaded; } }

	public bool StartLoad()
	{
		// A pending or ready ad is kept; only an idle provider sends a new request.
		if (loading || loaded)
			return true;

		Destroy();
		interstitial = new InterstitialAd(GameResources.Instance.Data.admobAndroidInterstitialAdUnitId);
		interstitial.OnAdLoaded += (sender, args) => { loading = false; loaded = true; };
		interstitial.OnAdClosed += (sender, args) => {
			Action<AdsHelper.Result> action = onResult;
			onResult = null;
			if (action != null)
				action(AdsHelper.Result.Finished);
		};
		loading = true;
		interstitial.LoadAd(new AdRequest.Builder().Build());
		return true;
	}

	public bool Show(Action<AdsHelper.Result> action)
	{
		if (!loaded)
			return false;

		// Cleared before showing, so a shown ad needs StartLoad again before it can show.
		loaded = false;
		onResult = action;
		interstitial.Show();
		return true;
	}

	public void Destroy()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
			interstitial = null;
		}
		loading = false;
		loaded = false;
	}
}
