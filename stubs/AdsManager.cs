// Stand-in for the game's ad network: it prints what a player would be shown, and a rewarded
// video counts as watched to the end.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void ShowVideo()
    {
        Debug.Log("ad: interstitial");
    }

    public void ShowRewardedVideo(Action onRewarded)
    {
        Debug.Log("ad: rewarded video");
        onRewarded();
    }
}
