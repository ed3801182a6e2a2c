/*
 * Start screen: outside the "Sequensor" level, owners of package 2 or 3 go straight to level 2,
 * and others see a countdown before it loads. Tapping the ad cross instead sets StartPurchase so
 * the shop begins the no-ads purchase.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour {

    public Text textWait;

    int num = 11;

	// Use this for initialization
	void Start ()
	{
		// Cleared on each launch so a purchase starts only after a fresh cross tap.
		PlayerPrefs.SetInt ("StartPurchase", 0);
        if (Application.loadedLevelName != "Sequensor")
        {
            if (PlayerPrefs.GetInt("BuyPackage_2") == 1 || PlayerPrefs.GetInt("BuyPackage_3") == 1) {
                Application.LoadLevel(2);
            }
            else if (textWait != null)
            {
                StartCoroutine(FakeTimer());
            }
        }


		AMEvents.Ad.EnableCross (false);
		AMEvents.Ad.CrossClicked += NoAds;

	
	}
	
    /// <summary>
    /// num starts at 11 and drops once per second, so the label counts 10 down to 1 and level 2
    /// loads after ten seconds.
    /// </summary>
    IEnumerator FakeTimer()
    {
        yield return new WaitForSeconds(1f);
        num = num - 1;
        textWait.text = "Application will be launched in " + num;
        if (num == 1)
        {
			TimeForShowAlert.ADS_Show ();
            Application.LoadLevel(2);
			AMEvents.Ad.CrossClicked -= NoAds;
        }
        else
        {
            StartCoroutine(FakeTimer());
        }
    }

	public void NoAds()
	{
		PlayerPrefs.SetInt ("StartPurchase", 1);
		if (textWait != null) {
			StopCoroutine (FakeTimer ());
		}
        Application.LoadLevel(2);
		AMEvents.Ad.CrossClicked -= NoAds;
    }
}
