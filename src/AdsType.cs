/*
 * Lists ad actions to request or report; Null is the zero default value.
 */
using System;

[Serializable]
public enum AdsType
{
    Null,
    ShowBanner,
    CloseBanner,
    ShowNativeBanner,
    CloseNativeBanner,
    ShowInterstitialAd,
    ShowReward,
    ShowFullScreenVideo,
    ShowNativeInterstitialAd,
    ShowSplashAd,
    ShowMultipleNativeInterstitialAd
}
