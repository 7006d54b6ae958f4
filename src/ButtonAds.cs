/*
 * The map screen's ads button. Start shows adsButton only while a rewarded ad is allowed
 * (PrefsHelper.canShowAds for Constants.AD_SHOP), so the wait between ads holds across scene loads;
 * DialogAds hides it after a finished ad. The click opens DialogManager.showAdsDialog, wired in the
 * scene.
 */
using UnityEngine;

public class ButtonAds : MonoBehaviour {

	public GameObject adsButton;

	void Start () {
		adsButton.SetActive(PrefsHelper.canShowAds(Constants.AD_SHOP));
	}
}
