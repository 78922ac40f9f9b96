/*
 * LevelLoad stores a level index and loads scene 1. Start initialises ads, reads the index back,
 * waits two seconds, shows a video ad if one is available and loads that level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Heyzap;

public class AdsLevel : MonoBehaviour {



	IEnumerator onStart() {
		int lvl = PlayerPrefs.GetInt("LevelToLoad",0);

		yield return new WaitForSeconds (2f);

		ShowAd ();

		yield return new WaitForSeconds (0.01f);

		SceneManager.LoadScene (lvl);
	}


	public static void InitAds() {

		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID",0);

		HZVideoAd.Fetch();
		HZIncentivizedAd.Fetch();
	}

	void Start() {
		InitAds();

		StartCoroutine (onStart ());
	}





	public static void LevelLoad(int i) {
		// Any nonzero index is stored one higher; for example 3 stores 4, while 0 stays 0.
		PlayerPrefs.SetInt("LevelToLoad",(i == 0 ? i : i+1));
		SceneManager.LoadScene(1);
	}

	public static void ShowAd() { 
		if(HZVideoAd.IsAvailable("defaultZone")) { HZVideoAd.Show(); }
	}

	public static bool ShowAwardedAd(UnityAction onRewardedAdShown) { 
		if (HZIncentivizedAd.IsAvailable ("rewardedVideoZone")) { 
			onRewardedAdShown.Invoke ();
			HZIncentivizedAd.Show (); 
		}
		return false;
	}

}
