using System.Text;
using LitJson;
using UnityGameFramework.Runtime;
using Log = UnityGameFramework.Runtime.Log;
using Version = GameFramework.Version;

namespace FenriNex
{
    /// <summary>
    /// 服务器接口: each call posts a UTF-8 JSON body to BuildInfo.ApiUrl + the call's name. The
    /// reply comes as WebRequestSuccessEventArgs / WebRequestFailureEventArgs carrying userData.
    /// </summary>
    public static class NetHandle
    {
        public static void CheckVersion(object userData)
        {
            JsonData body = NewBody();
            body["Platform"] = Globe.PlatformType;
            body["GameVersion"] = Version.GameVersion;
            Post("CheckVersion", body, userData);
        }

        /// <summary>
        /// Returns the web request's serial id, which the reply event carries too.
        /// </summary>
        public static int GetAdParams(object owner, string adName)
        {
            JsonData body = NewBody();
            body["Platform"] = Globe.PlatformType;
            body["AdName"] = adName;
            return Post("GetAdParams", body, owner);
        }

        /// <summary>
        /// Sends only the values given; the others stay as the server keeps them.
        /// </summary>
        public static void ChangeUserInfo(object userData, int? userStar = null, string nickName = null, int? headId = null)
        {
            JsonData body = NewBody();
            if (userStar.HasValue)
            {
                body["UserStar"] = userStar.Value;
            }
            if (nickName != null)
            {
                body["NickName"] = nickName;
            }
            if (headId.HasValue)
            {
                body["HeadId"] = headId.Value;
            }
            Post("ChangeUserInfo", body, userData);
        }

        /// <summary>
        /// Reads a reply as JSON; jsonData is null when the reply is not JSON.
        /// </summary>
        public static void parseApiData(byte[] bytes, out JsonData jsonData)
        {
            string text = Encoding.UTF8.GetString(bytes);
            try
            {
                jsonData = JsonMapper.ToObject(text);
            }
            catch (JsonException exception)
            {
                Log.Warning("api reply is not json=> '{0}'.", exception.Message);
                jsonData = null;
            }
        }

        private static JsonData NewBody()
        {
            JsonData body = new JsonData();
            body["GameKey"] = Globe.GameKey;
            body["UserId"] = Globe.UserId;
            return body;
        }

        private static int Post(string apiName, JsonData body, object userData)
        {
            string uri = GameEntry.BuiltinData.BuildInfo.ApiUrl + apiName;
            return UnityGameFramework.Runtime.GameEntry.GetComponent<WebRequestComponent>().AddWebRequest(uri, Encoding.UTF8.GetBytes(body.ToJson()), userData);
        }
    }
}
