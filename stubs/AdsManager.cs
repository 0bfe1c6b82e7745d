// Stands in for the ad service: shows no ad, only says that an interstitial was asked for and counts the asks.
using System;

public class AdsManager {
	public static AdsManager Instance = new AdsManager ();
	public int interstitials;

	public void ShowInterstitial () {
		interstitials++;
		Console.WriteLine ("ad: interstitial asked for");
	}
}
