/*
 * Static front for ad decisions. Callers register success and fail callbacks, and ShowRewardedAd
 * asks AdsManagerInfo to play a video. When the native side reports a reward, that result reaches
 * the registered success callback. The Should checks compare gameplay counters kept on GameManager
 * against intervals from the cross-promotion settings. The skippable-ad and cross-promo checks
 * return false once an in-app purchase has been made.
 */
using System;
using ALVORIA.CrossPromotion;
using UnityEngine;

public class AdManager : SingletonBehaviour<AdManager>
{
    public enum AdPlacement
    {
        Revive,
        Store,
        LevelEnd,
        Character,
        Spin,
        BonusSpin,
    }

    public static Action OnRewardedAdFinished;
    public static Action OnRewardedAdFailed;

    void Start()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Replaces rather than adds to earlier callbacks; RemoveCallbacks clears them so a later ad
    /// does not run a handler left from a previous screen.
    /// </summary>
    public static void SetCallbacks(Action success, Action fail)
    {

        OnRewardedAdFinished = success;
        OnRewardedAdFailed = fail;
    }

    public static void RemoveCallbacks()
    {
        OnRewardedAdFinished = null;
        OnRewardedAdFailed = null;
    }

    private static Action pendingAction;

    public static void ShowSkippableVideoAd()
    {
    }

    static string m_placementRewardedRevive = "revive";
    static string m_placementRewardedStore = "rewardedStore";
    static string m_placementRewardedLevelEnd = "rewardedLevelEnd";
    static string m_placementRewardedCharacter = "rewardedCharacter";
    static string m_placementRewardedSpin = "rewardedSpin";
    static string m_placementRewardedBonusSpin = "rewardedBonusSpin";

    public static void ShowRewardedAd(AdPlacement placement)
    {
        string p = GetStringWithEnum(placement);
        Debug.Log("看视频获得奖励---------------------");
        // AdsManagerInfo stores this lambda and runs it when a video closes with the success flag.
        // The fixed name "1" takes its always-send branch, not the random-rate one.
        AdsManagerInfo.Instance.PlayAdsVideo(() =>
        {
            HandleShowResult();
        }, "1");
    }

    public static bool IsPlacementReady(AdPlacement placement)
    {
        string p = GetStringWithEnum(placement);
        // Reports every placement as ready.
        return true;
    }

    public static bool ShouldShowSkippableVideoAd()
    {
        if (SaveData.HasBoughtIAP())
            return false;

        // Reaching the interval resets the counter, so this check has a side effect: two calls in
        // a row return true at most once.
        if (GameManager.GameplaysSinceLoadForSkippableAds >= ALVORIA.CrossPromotion.CrossPromotion.AdInterval)
        {
            GameManager.GameplaysSinceLoadForSkippableAds = 0;
            return true;
        }

        return false;
    }

    public static bool ShouldShowCrossPromo()
    {
        if (SaveData.HasBoughtIAP())
            return false;


        return (GameManager.GameplaysSinceLastCrossPromoSquare >= ALVORIA.CrossPromotion.CrossPromotion.SquareInterval);
    }

    public static bool ShouldShowRewardedLevelEnd()
    {
        // Needs one gameplay more than ShouldShowCrossPromo, e.g. an interval of 3 requires 4;
        // unlike that check it ignores IAP purchases.
        return (GameManager.GameplaysSinceLastCrossPromoSquare >= ALVORIA.CrossPromotion.CrossPromotion.SquareInterval + 1);
    }

    /// <summary>
    /// Reached through the AdsManagerInfo success callback; does nothing when no callback is
    /// registered.
    /// </summary>
    static void HandleShowResult()
    {
        if (OnRewardedAdFinished != null)
            OnRewardedAdFinished();
    }

    /// <summary>
    /// Maps each placement to its fixed key; values outside the enum log a warning and give an
    /// empty string.
    /// </summary>
    private static string GetStringWithEnum(AdPlacement placement)
    {
        switch (placement)
        {
            case AdPlacement.Revive:
                {
                    return m_placementRewardedRevive;
                }
            case AdPlacement.Store:
                {
                    return m_placementRewardedStore;
                }
            case AdPlacement.LevelEnd:
                {
                    return m_placementRewardedLevelEnd;
                }
            case AdPlacement.Character:
                {
                    return m_placementRewardedCharacter;
                }
            case AdPlacement.Spin:
                {
                    return m_placementRewardedSpin;
                }
            case AdPlacement.BonusSpin:
                {
                    return m_placementRewardedBonusSpin;
                }
            default:
                {
                    Debug.LogWarning("Didn't find string for searched AdPlacement!");
                    return string.Empty;
                }
        }
    }
}
