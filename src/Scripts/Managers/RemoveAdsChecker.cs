/*
 * Keeps the remove-ads button clickable only while ads have not been removed. It checks on every
 * enable and whenever CheckRemoveAds is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsChecker : MonoBehaviour {
    private AdsManager adsManager;
    private Button removeAdsButton;

    void Awake () {
        adsManager = GameObject.Find("Ads").GetComponent<AdsManager>();
        removeAdsButton = GetComponent<Button>();
    }

    void OnEnable () {
        CheckRemoveAds();
    }

    public void CheckRemoveAds () {
        if (adsManager.IsAdsRemoved()) {
            removeAdsButton.interactable = false;
        } else {
            removeAdsButton.interactable = true;
        }
    }
}
