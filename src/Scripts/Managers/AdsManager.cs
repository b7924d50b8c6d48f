/*
 * Shows an interstitial ad after interstitialDelay seconds unless ad removal was bought, which is
 * stored as 1 under keyRemoveAds in PlayerPrefs. RemoveAds stores that flag and asks the
 * RemoveAdsButton's checker to refresh.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
    public const string keyRemoveAds = "key_remove_ads";

    public float interstitialDelay = 1f;

    public void ShowInterstitialAdDelayed () {
        if (!IsAdsRemoved()) {
            Invoke("ShowInterstitialAd", interstitialDelay);
        }
    }

    private void ShowInterstitialAd () {
        Advertisement.Show();
    }

    public bool IsAdsRemoved () {
        return PlayerPrefs.GetInt(keyRemoveAds, 0) == 1;
    }

    public void RemoveAds () {
        PlayerPrefs.SetInt(keyRemoveAds, 1);
        GameObject.Find("Canvas/RemoveAdsButton").GetComponent<RemoveAdsChecker>().CheckRemoveAds();
    }
}
