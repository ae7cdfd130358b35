/*
 * Drives one banner ad for the component it sits on. The first LoadAndShowBanner call with no ad
 * code asks the server for ad parameters through NetHandle.GetAdParams. OnWebRequestSuccess
 * matches the reply by this component and its serial id, fills adCode, adBoss, adPlayId and any
 * positive size, then calls LoadAndShowBanner again. On that second pass it closes any banner
 * still shown and hands off to a YLH or CSJ helper chosen by adBoss, creating the helper once and
 * reusing it. stateNow blocks a new load while one is playing, and OnDestroy unsubscribes and
 * closes the banner.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using LitJson;
using GameFramework.Event;

namespace FenriNex
{
    public class AdBanner : MonoBehaviour
    {

        /// <summary>
        /// A value of -1 marks a dimension as unset; Width and Height are replaced only by positive
        /// sizes from the server reply.
        /// </summary>
        public float Width = -1f;

        public float Height = -1f;

        public float Top = -1f;

        public float Bottom = -1f;

        public float Left = -1f;

        public float Right = -1f;

        /// <summary>
        /// Slot name sent to GetAdParams to look up this banner's parameters.
        /// </summary>
        public string AdName = "";
        public float CSJWidth;
        public float CSJHeight;

        AdBanner_YLH adYLH = null;
        AdBanner_CSJ adCSJ = null;
        /// <summary>
        /// These three are filled from the first AdList entry of the reply; an empty adCode means
        /// parameters have not been fetched yet.
        /// </summary>
        internal int adPlayId = 0;
        internal string adCode = "";
        internal string adBoss = "";
        /// <summary>
        /// Starts at 0, becomes STATE_PLAY when a load starts and STATE_CLOSE after
        /// CloseBannerAdView; only STATE_PLAY blocks a new load.
        /// </summary>
        int stateNow = 0;
        const int STATE_PLAY = 1;
        const int STATE_CLOSE = 2;

        private void Start()
        {
            // Both handlers filter on UserData, because every subscriber receives every web
            // request event.
            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
        }
        private void OnDestroy()
        {
            GameEntry.Event.Unsubscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Unsubscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
            CloseBannerAdView();
        }
        /// <summary>
        /// Serial id of the pending parameter request, so other replies that carry this component
        /// as user data are ignored.
        /// </summary>
        int serialId_GetAdParams = 0;
        
        public void LoadAndShowBanner()
        {
            Log.Info("LoadAndShowBanner.."+stateNow);
            // In editor resource mode no ad is loaded at all.
            if (GameEntry.Base.EditorResourceMode)
            {
                return;
            }
            if (stateNow == STATE_PLAY)
            {
                return; //正在选阿。
            }
            if (string.IsNullOrEmpty(adCode))
            {
                // The success handler calls this method again once adCode is set, so this first
                // pass only fetches.
                serialId_GetAdParams = NetHandle.GetAdParams(this, AdName);
                return;
            }
            // Clears any banner still shown before loading a new one. STATE_PLAY comes after it,
            // since CloseBannerAdView sets STATE_CLOSE.
            CloseBannerAdView();
            stateNow = STATE_PLAY;

            // 1.3.0 SDK嗲用方式：
            if (adBoss == AdManager.ADBOSS_YLH)
            {
                // If adBoss matches neither provider tag, nothing is shown, but stateNow stays
                // STATE_PLAY.
                if (adYLH == null)
                {
                    adYLH = new AdBanner_YLH(this);
                }
                adYLH.LoadAndShowBanner();
            }else if (adBoss == AdManager.ADBOSS_CSJ)
            {
                if (adCSJ == null)
                {
                    adCSJ = new AdBanner_CSJ(this);
                }
                adCSJ.LoadAndShowBanner();
            }
        }

        public void CloseBannerAdView()
        {
            Log.Info("CloseBannerAdView..");
            // Set before delegating, so the state reads closed even when no helper exists yet.
            stateNow = STATE_CLOSE;
            // 1.3.0 SDK用方式：
            if(adYLH != null)
            {
                // Only one helper is closed; the YLH one wins when both exist.
                adYLH.CloseBannerAdView();
            }
            else if(adCSJ != null)
            {
                adCSJ.CloseBannerAdView();
            }
        }

        private void OnWebRequestSuccess(object sender, GameEventArgs e)
        {
            WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }
            Log.Info("OnWebRequestSuccess.." + this.serialId_GetAdParams + "@" + ne.SerialId);
            if (ne.SerialId == serialId_GetAdParams) //等待广告参数返回信息。
            {
                JsonData json;
                NetHandle.parseApiData(ne.GetWebResponseBytes(), out json);
                var result = Utils.ToInt(json["Result"]);
                // Result 0 with a non-empty AdList is success, and only the first ad is used; for
                // example, AdWidth 0 keeps the current Width, while 320 replaces it.
                if (result == 0 && json["ModelObject"]["AdList"].Count > 0)
                {
                    adPlayId = Utils.ToInt(json["ModelObject"]["AdPlayId"]);
                    var ad = json["ModelObject"]["AdList"][0];
                    adCode = ad["AdCode"].ToString();
                    adBoss = ad["AdBoss"].ToString();
                    var width = Utils.ToInt(ad["AdWidth"]);
                    var height = Utils.ToInt(ad["AdHeight"]);
                    if (width > 0)
                    {
                        this.Width = width;
                    }
                    if (height > 0)
                    {
                        this.Height = height;
                    }
                    LoadAndShowBanner();
                }
            }
        }

        private void OnWebRequestFailure(object sender, GameEventArgs e)
        {
            WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs)e;
            // Only logs; adCode stays empty, so the next LoadAndShowBanner call requests
            // parameters again.
            Log.Warning("api request error=> '{0}'.", ne.ErrorMessage);
        }
    }
}
