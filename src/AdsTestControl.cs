using UnityEngine;

/// <summary>
/// Test panel for a single ad provider, chosen in the inspector, with load, show and destroy
/// buttons.
/// </summary>
public class AdsTestControl : MonoBehaviour
{
    public enum ProviderType
    {
        None = 0,
        Admob = 1,
        UnityAds_Video = 2,
        UnityAds_RewardedVideo = 3,
    }

    public ProviderType providerType;
    public TextControl nameText;
    public TextControl statusText;
    public ButtonControl loadBtn;
    public ButtonControl actionBtn;
    public ButtonControl destroyBtn;

    private AdsProvider provider;
    private string status2;

    void Start()
    {
        nameText.text = providerType.ToString();

        loadBtn.OnClick(OnLoadBtn);
        actionBtn.OnClick(OnActionBtn);
        destroyBtn.OnClick(OnDestroyBtn);
    }

    void Update()
    {
        if (provider == null) {
            statusText.text = "NULL";
            return ;
        }

        // Starts with a space so the status label never goes blank while a provider exists.
        string s = " ";
        if (provider.IsLoading) {
            s += "Loading ";
        }
        if (provider.IsLoaded) {
            s += "Loaded ";
        }
        if (!string.IsNullOrEmpty(status2)) {
            s += "\n" + status2;
        }

        statusText.text = s;
    }

    /// <summary>
    /// Releases the provider when the panel goes away so it isn't left loaded.
    /// </summary>
    void OnDestroy()
    {
        DestroyProvider();
    }

    bool CreateProvider()
    {
        // A provider is reused until destroyed; ProviderType.None creates nothing and the buttons
        // do nothing.
        if (provider == null) {
            switch (providerType) {
                case ProviderType.Admob:
                    provider = new AdmobInterstitialAd();
                    break;
                case ProviderType.UnityAds_Video:
                    // The string passed is the placement id handed to UnityAdsHelper.
                    provider = new UnityAdsHelper("video");
                    break;
                case ProviderType.UnityAds_RewardedVideo:
                    provider = new UnityAdsHelper("rewardedVideo");
                    break;
            }
        }
        return provider != null;
    }

    void DestroyProvider()
    {
        if (provider != null) {
            provider.Destroy();
            provider = null;
        }
    }

    public void OnLoadBtn()
    {
        if (!CreateProvider()) return ;

        bool b = provider.StartLoad();
        status2 = string.Format("StartLoad={0}", b);
    }

    public void OnActionBtn()
    {
        if (!CreateProvider()) return ;

        // Cleared before Show because the callback appends to status2 and may run before Show
        // returns.
        status2 = string.Empty;

        bool b = provider.Show(result => {
            status2 += string.Format(" / result={0}", result);
        });
        // Put before any result a synchronous callback already appended; later callbacks append.
        status2 = string.Format("Show={0}", b) + status2;
    }

    public void OnDestroyBtn()
    {
        DestroyProvider();
    }
}
