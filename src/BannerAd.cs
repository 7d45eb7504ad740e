/*
 * Wraps a Google Mobile Ads BannerView shown at the bottom of the screen. StartLoad creates the
 * view, attaches its event handlers and sends an ad request. Show starts a load if no view exists;
 * otherwise it shows the view and marks it used, so the next StartLoad destroys it and builds a
 * new one. Destroy releases the view and clears the used flag.
 */
using System;
using GoogleMobileAds.Api;

public class BannerAd : AdsProvider
{
	private BannerView bannerView; 
    bool adUsed;

	public BannerAd()
	{
	}

	public bool StartLoad()
	{
        // A banner that was already shown is destroyed here, so the checks below fail and a new
        // view is requested.
        if(adUsed) 
        {
            Destroy();
        }

		// Both properties are true whenever a view object exists, so calling StartLoad twice
		// without a Show in between returns early and sends no second request.
		if (IsLoaded)
			return true;
		if (IsLoading)
			return true;

        string adUnitId;

        string BannerID = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

        adUnitId = GameResources.Instance.Data.admobAndroidInterstitialAdUnitId;

        if (bannerView == null)
        {
            bannerView = new BannerView(BannerID, AdSize.SmartBanner, AdPosition.Bottom);

            bannerView.OnAdLoaded += this.HandleOnAdLoaded;
            bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
            bannerView.OnAdOpening += this.HandleOnAdOpening;
            bannerView.OnAdClosed += this.HandleOnAdClosed;
            bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
        }

        AdRequest request = new AdRequest.Builder()
            .Build();


        bannerView.LoadAd(request);

        adUsed = false;

        return true;
	}

	public void Destroy()
	{
		if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }

        adUsed = false;
	}

	private void HandleOnAdLoaded(object sender, EventArgs args)
	{
    }

    private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    private void HandleOnAdOpening(object sender, EventArgs args)
    {
    }

    private void HandleOnAdClosed(object sender, EventArgs args)
    {
    }

    private void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

	/// <summary>
	/// These report only whether a view object exists, not whether its ad has finished loading.
	/// </summary>
	public bool IsLoading { get { return !(bannerView == null); } }
	public bool IsLoaded { get { return !(bannerView == null); } }

	public bool Show(Action<AdsHelper.Result> action)
	{
		// When no view exists, the first call only starts loading and returns false, so the caller
		// has to call Show again to display the banner.
		if (!IsLoaded)
		{
			if (!IsLoading) 
            {
				StartLoad ();
			} 
            else 
            {

			}

			return false;
		}

        adUsed = true;

        bannerView.Show();

		return true;
	}
}
