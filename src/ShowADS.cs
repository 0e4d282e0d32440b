/*
 * Wraps a Google Mobile Ads interstitial behind the static istance that Awake assigns.
 * RequestInterstitial replaces any previous ad, wires its events and starts loading it, and
 * GameOver shows it only once loading has finished. Opening the ad and leaving the app from it are
 * logged as TalkingData events; the other handlers do nothing.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

class ShowADS : MonoBehaviour
{
    public static ShowADS istance;
    InterstitialAd interstitial = null;
 
    string msg1;
    string msg2;
    string msg3;
    string msg4;
    string msg5;
    string msg6;
    string msg7;
    string msg8;
    string msg9;
    string msg10;
    string msg11;
    string msg12;
    GUIStyle style;
    
    void Awake()
    {
        style = new GUIStyle();
        style.fontSize = 40;
        style.normal.textColor = Color.red;
        // The latest instance to wake becomes istance, which PolliwogController calls on game
        // over.
        istance = this;
      
        
    }

    private void RequestBanner()
    {
        string AD_BANNER = "INSERT_ANDROID_BANNER_AD_UNIT_ID_HERE";
        BannerView bv = new BannerView(AD_BANNER, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();       
        bv.LoadAd(request);
    }

    public void RequestInterstitial()
    {
        string INTER_KEY = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";

        try
        {
            if (interstitial != null)
            {
                // The previous interstitial is destroyed before the new one takes its place.
                interstitial.Destroy();
            }

            interstitial = new InterstitialAd(INTER_KEY);
            // Handlers are attached before LoadAd, so the events from this load reach them.
            RequesInterstitialHandle();
            AdRequest request = new AdRequest
                    .Builder()
                    .Build();

            interstitial.LoadAd(request);
        }
        catch (Exception e)
        {
            // Failures are caught here, and only the error message is kept, in msg11.
            msg11 = ("RequestInterstitial  : error is " + e.Message);
        }

    }
    public void GameOver()
    {
        if (interstitial != null)
        {
            // If the ad has not finished loading, nothing is shown and no retry is made here.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
        }

    }

    private void RequesInterstitialHandle()
    {
        interstitial.AdLoaded += HandleAdLoaded;
        interstitial.AdFailedToLoad += HandleAdFailedToLoad;
        interstitial.AdClosing += HandleAdClosing;
        interstitial.AdClosed += HandleAdClosed;
        interstitial.AdOpened += HandleAdOpened;
        interstitial.AdLeftApplication += HandleAdLeftApplication;
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {

    }
    public void HandleAdOpened(object sender, EventArgs args)
    {
        
        var paras = new Dictionary<string, object>();
        // Each event carries one parameter whose key and value both equal the event name.
        paras.Add("openAD", "openAD");
        TalkingDataGA.OnEvent("openAD", paras);

    }


    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }
    public void HandleAdFailedToLoad(object sender, EventArgs args)
    {

    }
    public void HandleAdClosing(object sender, EventArgs args)
    {

    }
    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        var paras = new Dictionary<string, object>();
        paras.Add("ClickInAD", "ClickInAD");
        TalkingDataGA.OnEvent("ClickInAD", paras);
    }

}
