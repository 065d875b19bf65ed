/*
 * Shows a smart-size banner ad at the top of the screen once per app run, keeps the screen from
 * sleeping, and retries a failed load at most once.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class banner : MonoBehaviour
{

    BannerView bannerView;

    public string unitID;

    private bool riprovato;

    private bool fatto;

    /// <summary>
    /// Static, so it survives scene loads: only the first instance whose Awake runs in a process
    /// creates an ad, and later instances do nothing.
    /// </summary>
    static bool fattoPrimaVolta=false;

    void Awake()
    {

        if (!fattoPrimaVolta)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            bannerNormale();
            fattoPrimaVolta = true;
            
        }
    }
    void bannerNormale()
    {
        bannerView = new BannerView(unitID, AdSize.SmartBanner, AdPosition.Top);
        bannerView.OnAdFailedToLoad += BannerView_OnAdFailedToLoad;
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();
    }
   

    /// <summary>
    /// Retries the load at most once; bannerNormale attaches it to the banner's failure event.
    /// </summary>
    void BannerView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {

        if (!riprovato)
        {

            bannerNormale();
            riprovato = true;

        }

    }


}
