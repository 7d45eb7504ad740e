/*
 * Adapts the static Unity Ads API to AdsProvider for one placement: StartLoad initializes the SDK
 * once, IsLoaded asks whether the placement is ready, and Show turns the SDK's ShowResult into
 * AdsHelper.Result.
 */
using System;
using UnityEngine.Advertisements;

/// <summary>
/// One Unity Ads placement. The SDK loads every placement itself once initialized.
/// </summary>
public class UnityAdsHelper : AdsProvider
{
	private const string gameId = "YOUR_UNITY_ADS_GAME_ID";

	private readonly string placementId;
	private bool loading;

	public UnityAdsHelper(string placementId)
	{
		this.placementId = placementId;
	}

	/// <summary>
	/// True only after StartLoad and before the placement is ready or Destroy runs.
	/// </summary>
	public bool IsLoading { get { return loading && !IsLoaded; } }
	public bool IsLoaded { get { return Advertisement.IsReady(placementId); } }

	public bool StartLoad()
	{
		if (!Advertisement.isInitialized)
			Advertisement.Initialize(gameId, false);
		loading = true;
		return true;
	}

	public bool Show(Action<AdsHelper.Result> action)
	{
		if (!IsLoaded)
			return false;

		ShowOptions options = new ShowOptions();
		options.resultCallback = result => {
			// With no action the result is dropped; any result but Finished or Skipped maps to
			// Failed.
			if (action != null)
				action(result == ShowResult.Finished ? AdsHelper.Result.Finished
					: result == ShowResult.Skipped ? AdsHelper.Result.Skipped : AdsHelper.Result.Failed);
		};
		Advertisement.Show(placementId, options);
		return true;
	}

	public void Destroy()
	{
		loading = false;
	}
}
