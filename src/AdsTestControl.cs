/*
 * Drives one ad provider from three test buttons and shows its state. The provider type picked in
 * the inspector decides what the load and show buttons create on their first press. The destroy
 * button and the object's destruction release the provider, and the next press creates a fresh
 * one. Each frame the status text shows NULL when there is no provider, and otherwise its loading
 * and loaded flags plus the last action's outcome.
 */
using UnityEngine;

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
    private string actionStatus;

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

        // Starts as a space, so with nothing to report the text is a single space rather than
        // empty or NULL.
        string s = " ";
        if (provider.IsLoading) {
            s += "Loading ";
        }
        if (provider.IsLoaded) {
            s += "Loaded ";
        }
        if (!string.IsNullOrEmpty(actionStatus)) {
            s += "\n" + actionStatus;
        }

        statusText.text = s;
    }

    void OnDestroy()
    {
        DestroyProvider();
    }

    bool CreateProvider()
    {
        if (provider == null) {
            // ProviderType.None matches no case, so provider stays null, CreateProvider returns
            // false and both buttons do nothing.
            switch (providerType) {
                case ProviderType.Admob:
                    provider = new AdmobInterstitialAd();
                    break;
                case ProviderType.UnityAds_Video:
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
        // The guard lets the destroy button and OnDestroy run without a provider, and clearing the
        // field lets the next press create a new one.
        if (provider != null) {
            provider.Destroy();
            provider = null;
        }
    }

    public void OnLoadBtn()
    {
        if (!CreateProvider()) return ;

        bool b = provider.StartLoad();
        // Records only what StartLoad returned; Update shows it on a new line below the flags.
        actionStatus = string.Format("StartLoad={0}", b);
    }

    public void OnActionBtn()
    {
        if (!CreateProvider()) return ;

        // Cleared before Show because the callback appends to actionStatus and may run before Show
        // returns.
        actionStatus = string.Empty;

        bool b = provider.Show(result => {
            actionStatus += string.Format(" / result={0}", result);
        });
        // Put before any result a synchronous callback already appended; later callbacks append.
        actionStatus = string.Format("Show={0}", b) + actionStatus;
    }

    public void OnDestroyBtn()
    {
        DestroyProvider();
    }
}
