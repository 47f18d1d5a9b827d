/*
 * Loads an interstitial ad on every gameIntervalCount-th game start and shows it once the
 * game-over screen finishes fading in.
 */
using UnityEngine;
using UnionAssets.FLE;
public class AdsLauncher : MonoBehaviour
{
    static int curGameCount;
    static bool readyToShow;
    public int gameIntervalCount = 5;

    void Awake()
    {
        UM_AdManager.Init();

        Player.instance.onStartGame += ()=>{
            curGameCount++;
            // With the default 5, the 5th, 10th and 15th starts arm the ad; both counters are
            // static.
            if (curGameCount % gameIntervalCount == 0)
            {
                UM_AdManager.LoadInterstitialAd();
                readyToShow = true;
            }
        };

        Player.instance.uiManager.GetUI<UIGameOver>().onFadeinFinished += ()=>
        {
            if (readyToShow)
            {
                UM_AdManager.ShowInterstitialAd();
                readyToShow = false;
            }
        };
    }
}
