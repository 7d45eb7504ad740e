using System;

public interface AdsProvider
{
	bool IsLoading { get; }
	bool IsLoaded { get; }
	bool StartLoad();
	// False when no ad is ready; the action (may be null) hears how a shown ad ended.
	bool Show(Action<AdsHelper.Result> action);
	void Destroy();
}
