/*
 *使用以下API
 * AdsManager.PlayBanner
 * AdsManager.PlayInterstitiwis
 * AdsManager.PlayShortVideo
 * AdsManager.PlayLongVideo
 * AdsManager.Query
 * 对应返回不同的回调
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Events;

namespace IxvaTra
{
    public static class AdsManager
    {
        /// <summary>
        /// Initialises both networks; Unity Ads supplies videos, Google Mobile Ads the banner and
        /// interstitial.
        /// </summary>
        public static void Awake()
        {
            Debug.Log("AdsManager.Awake");

            //--unity ads--//
            UnityAdsHelper.InitAds(AdsConfig.UnityAd_GameId);

            //--google ads--//
            GoogleAdsHelper.Init(AdsConfig.GoogleAd_GameId, AdsConfig.GoogleAd_BannerID, AdsConfig.GoogleAd_InterstitiwisID,false);

          
        }
        /// <summary>
        /// 释放广告  不使用  不一定会调用
        /// </summary>
        public static void Destroy()
        {

        }
        /// <summary>
        /// 播放Banner  google广告不带回调
        /// </summary>
        public static void PlayBanner(BannerPosition position,Action onClose)
        {
            // The BannerPosition value is cast straight to AdPosition, so both enums' values must
            // line up.
            GoogleAdsHelper.ShowBanner((AdPosition)position);
        }
        /// <summary>
        /// 关闭Banner广告  不一定会调用
        /// </summary>
        public static void StopBanner()
        {
            // Unity Ad 不带API
            GoogleAdsHelper.HideBanner();
           


        }

        public static bool BannerHasReady()
        {
            return GoogleAdsHelper.BannerIsReady();
        }
        public static Vector2 GetBannerSize() 
        {            
            return GoogleAdsHelper.GetBannerSize();
        }

        /// <summary>
        /// 播放插屏 At  goole广告只调用一次
        /// </summary>
        public static void PlayInterstitiwis(Action onClose)
        {
            // The same handler serves failed, finished and skipped, so onClose runs whichever way
            // the ad ends; it first clears all three events so one ad never triggers a later
            // caller's callback, and an ad that onClose starts keeps its own.
            UnityAction hand = () =>
            {
                GoogleAdsHelper.OnFailed.RemoveAllListeners();
                GoogleAdsHelper.OnFinished.RemoveAllListeners();
                GoogleAdsHelper.OnSkipped.RemoveAllListeners();
                GoogleAdsHelper.HideInterstitiwis();
                onClose?.Invoke();
            };
            // Old listeners are cleared before adding, so only the latest caller's onClose is
            // registered.
            GoogleAdsHelper.OnFailed.RemoveAllListeners();
            GoogleAdsHelper.OnFinished.RemoveAllListeners();
            GoogleAdsHelper.OnSkipped.RemoveAllListeners();
            GoogleAdsHelper.OnFailed.AddListener(hand);
            GoogleAdsHelper.OnFinished.AddListener(hand);
            GoogleAdsHelper.OnSkipped.AddListener(hand);
            GoogleAdsHelper.ShowInterstitiwis();

        }
        public static bool InterstitiwisHasReady()
        {
            return GoogleAdsHelper.InterstitiwisIsReady();
        }

        /// <summary>
        /// 播放视频 At  unity广告没有回调 内部结束自动执行
        /// </summary>
        public static void PlayShortVideo(Action onClose)
        {
            // When no video is ready, onClose runs at once so the caller's flow still continues.
            if (ShortVideoHasReady())
            {
                // All outcomes share one handler; listeners are cleared before onClose runs because
                // the Unity events are shared by short and long videos, so a video that onClose
                // starts keeps its own.
                UnityAction hand = () =>
                {
                    UnityAdsHelper.OnFailed.RemoveAllListeners();
                    UnityAdsHelper.OnFinished.RemoveAllListeners();
                    UnityAdsHelper.OnSkipped.RemoveAllListeners();                   
                    onClose?.Invoke();
                };
                UnityAdsHelper.OnFailed.RemoveAllListeners();
                UnityAdsHelper.OnFinished.RemoveAllListeners();
                UnityAdsHelper.OnSkipped.RemoveAllListeners();
                UnityAdsHelper.OnFailed.AddListener(hand);
                UnityAdsHelper.OnFinished.AddListener(hand);
                UnityAdsHelper.OnSkipped.AddListener(hand);
                UnityAdsHelper.ShowAds(AdsConfig.UnityAd_PlacementId);

            }
            else
            {
                onClose?.Invoke();
            }
           
        }
        public static bool ShortVideoHasReady()
        {
            return UnityAdsHelper.IsReady(AdsConfig.UnityAd_PlacementId);
        }

        /// <summary>
        ///long At  unity 长视频  播放视频 
        /// </summary>
        public static void PlayLongVideo(Action onClose)
        {
            // Same pattern as the short video but with the rewarded placement; a missing ad calls
            // onClose at once.
            if (LongVideoHasReady())
            {
                UnityAction hand = () =>
                {
                    UnityAdsHelper.OnFailed.RemoveAllListeners();
                    UnityAdsHelper.OnFinished.RemoveAllListeners();
                    UnityAdsHelper.OnSkipped.RemoveAllListeners();
                    onClose?.Invoke();
                };
                UnityAdsHelper.OnFailed.RemoveAllListeners();
                UnityAdsHelper.OnFinished.RemoveAllListeners();
                UnityAdsHelper.OnSkipped.RemoveAllListeners();
                UnityAdsHelper.OnFailed.AddListener(hand);
                UnityAdsHelper.OnFinished.AddListener(hand);
                UnityAdsHelper.OnSkipped.AddListener(hand);
                UnityAdsHelper.ShowAds(AdsConfig.UnityAd_RewardPlacementId);

            }
            else
            {
                onClose?.Invoke();
            }

        }

        public static bool LongVideoHasReady()
        {


            return UnityAdsHelper.IsReady(AdsConfig.UnityAd_RewardPlacementId);
        }

        // 奖励视频调用就可以了   这个没有实际作用
        public static void Query()
        {
            
        }
    }
}
