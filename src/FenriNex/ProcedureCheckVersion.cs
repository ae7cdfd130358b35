/*
 * Checks the client against the version server. On entry it subscribes to web request events and
 * starts NetHandle.CheckVersion, passing itself so only its own responses are handled. The success
 * handler verifies the response signature and parses the ClientVersionInfo JSON. It may then show
 * a forced app update; otherwise it sets the resource update prefix and records whether the
 * version list needs updating. OnUpdate waits for that result, then goes to ProcedureUpdateVersion
 * with the list sizes and hashes in owner data, or to ProcedureCheckResources.
 */
using System;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using GameFramework.Resource;
using static GameFramework.Utility;
using LitJson;
using UnityEngine;
using UnityGameFramework.Runtime;
using Log = UnityGameFramework.Runtime.Log;
using Object = UnityEngine.Object;
using Version = GameFramework.Version;

namespace FenriNex {
    public class ProcedureCheckVersion : ProcedureBase {
        /// <summary>
        /// Reset on every entry, so a repeated entry waits for a fresh response instead of acting
        /// on an earlier one.
        /// </summary>
        private bool m_CheckVersionComplete = false;
        private bool m_NeedUpdateVersion = false;

        private VersionInfo serverVersionInfo = null;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner) {
            base.OnEnter(procedureOwner);

            m_CheckVersionComplete = false;
            m_NeedUpdateVersion = false;
            serverVersionInfo = null;

            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);

            NetHandle.CheckVersion(this);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown) {
            GameEntry.Event.Unsubscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Unsubscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds,
            float realElapseSeconds) {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            // Waits here while the check is pending; a failed request, signature mismatch or
            // forced update never sets the flag, so the procedure does not advance.
            if (!m_CheckVersionComplete) {
                return;
            }

            if (m_NeedUpdateVersion) {
                // The four version list values are handed to the update procedure through owner
                // data under these fixed keys.
                procedureOwner.SetData<VarInt32>("VersionListLength", serverVersionInfo.VersionListLength);
                procedureOwner.SetData<VarInt32>("VersionListHashCode", serverVersionInfo.VersionListHashCode);
                procedureOwner.SetData<VarInt32>("VersionListCompressedLength",
                    serverVersionInfo.VersionListCompressedLength);
                procedureOwner.SetData<VarInt32>("VersionListCompressedHashCode",
                    serverVersionInfo.VersionListCompressedHashCode);
                ChangeState<ProcedureUpdateVersion>(procedureOwner);
            }
            else {
                ChangeState<ProcedureCheckResources>(procedureOwner);
            }
        }

        private void OnWebRequestSuccess(object sender, GameEventArgs e) {
            WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs) e;
            if (ne.UserData != this) {
                return;
            }

            // 解析版本信息
            string versionInfoString = Converter.GetString(ne.GetWebResponseBytes());
            Log.Info($"versionInfoString=={versionInfoString}");
            // The response is 32 characters of MD5 hex, then 10 characters of time, then the JSON
            // body from index 42; e.g. a 100-character response leaves a 58-character body.
            string md5 = versionInfoString.Substring(0, 32);
            string timeUtc = versionInfoString.Substring(32, 10);
            string versionInfoStr = versionInfoString.Substring(42);
            // Body and time are joined with a fixed key string and hashed; a mismatch with the
            // leading MD5 shows the app update form with the platform's store URL and stops the
            // check.
            if (Utils.Md5(versionInfoStr + timeUtc + "<VERSION_SIGN_KEY>") != md5) {
                UpdateAppForm updateAppForm = Object.Instantiate(GameEntry.BuiltinData.UpdateAppForm);
                updateAppForm.Show("游戏已更新，\n前往正规渠道下载", new VersionInfo()
                    {
                        ForceUpdateGameType = 0,
                        ForceUpdateGameUri = Globe.PlatformType == Constant.Config.Platform_IOS? GameEntry.BuiltinData.BuildInfo.IOSAppUrl:GameEntry.BuiltinData.BuildInfo.AndroidAppUrl
                    });
                return;
            }

            JsonData jsonData = JsonMapper.ToObject(versionInfoStr);
            // Only ModelObject.ClientVersionInfo is deserialized into VersionInfo; other JSON
            // fields are ignored.
            serverVersionInfo = JsonMapper.ToObject<VersionInfo>(jsonData["ModelObject"]["ClientVersionInfo"].ToString());

            int clientVersion = Version.GameVersion.ToVersionCode();
            int serverVersion = serverVersionInfo.LatestGameVersion.ToVersionCode();
            Log.Info("Latest game version is '{0}', local game version is '{1}'.", serverVersionInfo.LatestGameVersion, Version.GameVersion);
            // A forced update needs both the server flag and a strictly higher server version
            // code; an equal or lower server version goes on to the resource check.
            if (serverVersionInfo.ForceUpdateGame && clientVersion < serverVersion) {
                UpdateAppForm updateAppForm = Object.Instantiate(GameEntry.BuiltinData.UpdateAppForm);
                updateAppForm.Show("", serverVersionInfo);
                return;
            }

            GameEntry.Resource.UpdatePrefixUri = Path.GetRegularPath(serverVersionInfo.UpdatePrefixUri);
            m_CheckVersionComplete = true;
            // Both flags are written in this one handler call, so OnUpdate sees the completion and
            // the update decision together.
            m_NeedUpdateVersion = GameEntry.Resource.CheckVersionList(serverVersionInfo.InternalResourceVersion) ==
                                  CheckVersionListResult.NeedUpdate;
        }

        private void OnWebRequestFailure(object sender, GameEventArgs e) {
            WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs) e;
            if (ne.UserData != this) {
                return;
            }

            UpdateAppForm updateAppForm = Object.Instantiate(GameEntry.BuiltinData.UpdateAppForm);
            // A failed request shows the update form with a message and no VersionInfo, and the
            // procedure keeps waiting.
            updateAppForm.Show("网络连接失败", null);
            Log.Warning("Check version failure, error message is '{0}'.", ne.ErrorMessage);
        }
    }
}
