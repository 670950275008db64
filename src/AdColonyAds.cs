using UnityEngine;

public class AdColonyAds : MonoBehaviour
{
	public AdColony.InterstitialAd _ad;

    public const string appid = "YOUR_ADCOLONY_APP_ID";
    // The zone IDs
    public const string zone1 = "YOUR_ADCOLONY_ZONE_ID_1";
    public const string zone2 = "YOUR_ADCOLONY_ZONE_ID_2";

	private static bool inited;

    // Use this for initialization.
    void Start()
    {
        // Static flag: later instances skip setup, so handlers are registered once.
        if (inited) {
			return;
		}
		DontDestroyOnLoad(this);

        string[] arr = new string[]{zone1, zone2};
        AdColony.Ads.Configure(appid, null, arr);

        // An expiring ad is re-requested for its zone; each filled request replaces the ad that
        // DisplayAds shows.
        AdColony.Ads.OnExpiring += delegate(AdColony.InterstitialAd ad)
        {
            AdColony.Ads.RequestInterstitialAd(ad.ZoneId, null);
        };

		AdColony.Ads.OnRequestInterstitial += delegate(AdColony.InterstitialAd ad)
        {
            _ad = ad;
        };
		inited = true;
    }

    public void DisplayAds()
    {
		if (_ad != null) {
			AdColony.Ads.ShowAd(_ad);
			// A shown ad is used up, so the next call requests a new one.
			_ad = null;
		} else {
			AdColony.Ads.RequestInterstitialAd(zone1, null);
		}
    }

}
