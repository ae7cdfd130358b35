/*
 * Plays one rewarded video per LoadAndPlay call. It subscribes to web request events, asks the
 * server for ad parameters, and on a usable reply builds a YLH or CSJ player chosen by AdBoss.
 * OnCloseAd ends a play, whether it is reached from the player or from a failed request or reply.
 * It unsubscribes, passes the reward flag to the caller's callback, then disposes the player.
 */
using GameFramework.Event;
using LitJson;
using System;
using Tencent.GDT;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    public class AdRewardVideo
    {
        AdRewardVideo_YLH adYLH;
        AdRewardVideo_CSJ adCSJ;
        internal int adPlayId = 0;
        internal string adCode = "";
        internal string adBoss = "";
        public string AdName = "";
        internal string userId = "";
        /// <summary>
        /// Receives the rewardVerify flag given to OnCloseAd; every failure path passes false.
        /// </summary>
        Action<bool> CallFinish;

        int serialId_GetAdParams = 0;

        public void LoadAndPlay(string userId, string adName, Action<bool> callFinish)
        {
            this.AdName = adName;
            this.userId = userId;
            this.CallFinish = callFinish;

            // Subscribed on each call and removed only in OnCloseAd, so a play that never reaches
            // OnCloseAd keeps its handlers.
            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
            serialId_GetAdParams = NetHandle.GetAdParams(this, AdName);
        }
        private void LoadAndPlay()
        {

            // A new player is built for each play, unlike AdBanner, which reuses its helper.
            if (adBoss == AdManager.ADBOSS_YLH)
            {
                adYLH = new AdRewardVideo_YLH(this);
                adYLH.LoadAndPlay();
            }
            else if (adBoss == AdManager.ADBOSS_CSJ)
            {
                adCSJ = new AdRewardVideo_CSJ(this);
                adCSJ.LoadAndPlay(); 
            }
        }
        

        public void OnCloseAd(bool rewardVerify)
        {
            GameEntry.Event.Unsubscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Unsubscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
            Log.Info("OnCloseAd.." + adBoss+" rewardVerify="+ rewardVerify);
            // The callback runs before the player is disposed.
            if (CallFinish != null)
            {
                CallFinish(rewardVerify);
            }
            if (adYLH != null)
            {
                adYLH.DisposeAds();
            }
            else if (adCSJ != null)
            {
                adCSJ.DisposeAds();
            }
        }

        private void OnWebRequestSuccess(object sender, GameEventArgs e)
        {
            WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }
            // An exception from parsing or from a missing key is logged. That case, a non-zero
            // Result or an empty AdList all fall through to the message below and end the play
            // unrewarded.
            try
            {
                JsonData json;
                NetHandle.parseApiData(ne.GetWebResponseBytes(), out json);
                var result = Utils.ToInt(json["Result"]);
                if (result == 0 && json["ModelObject"]["AdList"].Count > 0)
                {
                    adPlayId = Utils.ToInt(json["ModelObject"]["AdPlayId"]);
                    var ad = json["ModelObject"]["AdList"][0];
                    adCode = ad["AdCode"].ToString();
                    adBoss = ad["AdBoss"].ToString();
                    LoadAndPlay();
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            Utils.ShowMsg("视频获取失败，请稍后再试", 1f);
            OnCloseAd(false);
        }

        private void OnWebRequestFailure(object sender, GameEventArgs e)
        {
            WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }
            Log.Warning("api request error=> '{0}'.", ne.ErrorMessage);
            // A failed parameter request ends the play with no reward.
            OnCloseAd(false);
        }
    }
}
