/*
 * Manages the ad units of one scene object: Start creates and loads a bottom banner and two
 * interstitials, then shows or hides the banner according to the user's ad-removal flag. The show
 * methods return early when UserMng reports that flag as 1, while Hide_Banner has no such check.
 * Show_Interstitial and Update share m_LastTime and m_IsInterstitial as a cooldown of 60 seconds
 * between interstitials, and the regular interstitial is rebuilt and reloaded on each call that
 * gets past the guards.
 */
using UnityEngine.UI; 
using UnityEngine;
using GoogleMobileAds.Api; // 구글 광고 플러그인

public class AdMngScp : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private InterstitialAd InHousInterstitial;

    static AdMngScp _instance = null;

    private float m_LastTime;
    /// <summary>
    /// Set when an interstitial is shown; while it is set, Show_Interstitial does nothing, and
    /// Update clears it once more than 60 seconds have passed since m_LastTime.
    /// </summary>
    private bool m_IsInterstitial;

    public static AdMngScp Instance
    {
        get
        {
            if (_instance == null)
            {
                // The instance is found lazily in the scene; if none exists, the error is logged
                // and null is still returned to the caller.
                _instance = FindObjectOfType(typeof(AdMngScp)) as AdMngScp;
                if (_instance == null)
                {
                    Debug.LogError("not UserMng Create");
                }
            }
            return _instance;
        }
    }

    void Start()
    {
        InHousInterstitial = new InterstitialAd("YOUR_INHOUSE_INTERSTITIAL_AD_UNIT_ID");
        interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        bannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);

        // One empty request is shared by all three loads.
        AdRequest request = new AdRequest.Builder().Build();

        InHousInterstitial.LoadAd(request);
        interstitial.LoadAd(request);
        bannerView.LoadAd(request);

        if(UserMng.Instance.m_bIsDeleteAds == 1)
        {
            Hide_Banner();
        }
        else
        {
            Show_Banner();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IsInterstitial)
        {
            float newtime = Time.time;

            // An ad shown at Time.time 100 unlocks the next one on the first frame after 160.
            if (newtime - m_LastTime > 60)
            {
                m_IsInterstitial = false;
            }
        }
    }

    public void Show_Banner()
    {
        if (UserMng.Instance.m_bIsDeleteAds == 1) return;

        Debug.Log("Show_Banner" + UserMng.Instance.m_bIsDeleteAds);
        bannerView.Show();
    }

    public void Hide_Banner()
    {
        Debug.Log("Hide_Banner" + UserMng.Instance.m_bIsDeleteAds);
        bannerView.Hide();
    }
    public void Show_InHousAd()
    {
        if (UserMng.Instance.m_bIsDeleteAds == 1) return;

        if (InHousInterstitial.IsLoaded())
        {
            InHousInterstitial.Show();
        }
    }
    
    public void Show_Interstitial()
    {
        if (UserMng.Instance.m_bIsDeleteAds == 1) return;

        if (m_IsInterstitial) return;

        if (interstitial.IsLoaded())
        {

            interstitial.Show();
            m_IsInterstitial = true;
            m_LastTime = Time.time;
        }

        // A new ad object replaces the old one whether or not an ad was shown, so a shown
        // interstitial is never shown a second time.
        interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");

        AdRequest request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);

    }

    public void onAdFailedToLoad(int errorCode)
    {
        Debug.Log("onAdFailedToLoad" + errorCode);
    }
}
