// Stand-in for the game's API and resource server: version check, ad parameters, user info and the resource version list, on loopback.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// Answers POST /api/CheckVersion, /api/GetAdParams, /api/ChangeUserInfo (UTF-8 JSON bodies) and
    /// GET /res/GameFrameworkVersion.{hash:x8}.dat on http://127.0.0.1:PORT/. Anything else is 404.
    /// Port 0 picks a free port; BaseUrl tells which.
    /// </summary>
    public class ApiServer
    {
        private const string VersionSignKey = "<VERSION_SIGN_KEY>";
        private const string LatestGameVersion = "1.0.0";
        private const int InternalResourceVersion = 1;

        private class AdParam
        {
            public string Code;
            public string Boss;
            public int Width;
            public int Height;

            public AdParam(string code, string boss, int width, int height)
            {
                Code = code;
                Boss = boss;
                Width = width;
                Height = height;
            }
        }

        // Ad name -> its code on one network ("csj" or "ylh") and the size of the view.
        private static readonly Dictionary<string, AdParam> AdTable = new Dictionary<string, AdParam>
        {
            { "reward1", new AdParam("csj-reward1", "csj", 1080, 1920) },
            { "banner1", new AdParam("csj-banner1", "csj", 600, 90) },
            { "banner2", new AdParam("ylh-banner2", "ylh", 640, 100) },
        };

        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Dictionary<string, JsonData> m_Users = new Dictionary<string, JsonData>();
        private readonly byte[] m_VersionList;
        private readonly byte[] m_VersionListCompressed;
        private readonly string m_VersionListPath;
        private Thread m_Thread;
        private int m_AdPlayId = 0;

        public string BaseUrl { get; private set; }

        public ApiServer(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
            m_Listener.Prefixes.Add(BaseUrl);

            JsonData versionList = new JsonData();
            versionList["InternalResourceVersion"] = InternalResourceVersion;
            versionList["Resources"] = NewArray();
            m_VersionList = Encoding.UTF8.GetBytes(versionList.ToJson());
            using (MemoryStream stream = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(stream, CompressionLevel.Optimal))
                {
                    gzip.Write(m_VersionList, 0, m_VersionList.Length);
                }
                m_VersionListCompressed = stream.ToArray();
            }
            m_VersionListPath = "/res/GameFrameworkVersion." + Crc(m_VersionList).ToString("x8") + ".dat";
        }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Listen) { IsBackground = true, Name = "ApiServer" };
            m_Thread.Start();
        }

        public void Stop()
        {
            if (m_Listener.IsListening)
            {
                m_Listener.Stop();
            }
            m_Listener.Close();
            if (m_Thread != null)
            {
                m_Thread.Join();
                m_Thread = null;
            }
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            int status = 200;
            string contentType = "application/json; charset=utf-8";
            string reply = null;
            byte[] data = null;
            try
            {
                if (request.HttpMethod == "GET" && path == m_VersionListPath)
                {
                    data = m_VersionListCompressed;
                    contentType = "application/octet-stream";
                }
                else if (request.HttpMethod == "POST" && path.StartsWith("/api/"))
                {
                    switch (path.Substring(5))
                    {
                        case "CheckVersion":
                            ReadBody(request);
                            reply = CheckVersion();
                            contentType = "text/plain; charset=utf-8";
                            break;
                        case "GetAdParams":
                            reply = GetAdParams(ReadBody(request));
                            break;
                        case "ChangeUserInfo":
                            reply = ChangeUserInfo(ReadBody(request));
                            break;
                    }
                }
                if (reply != null)
                {
                    data = Encoding.UTF8.GetBytes(reply);
                }
                if (data == null)
                {
                    status = 404;
                }
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
            {
                status = 400;
                data = null;
            }
            Console.WriteLine("[GameServer] " + request.HttpMethod + " " + path + " -> " + status);
            HttpListenerResponse response = context.Response;
            try
            {
                response.StatusCode = status;
                if (data != null)
                {
                    response.ContentType = contentType;
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
                response.Close();
            }
            catch (Exception)
            {
                response.Abort(); // client went away
            }
        }

        /// <summary>
        /// md5hex(32) + unix time(10) + JSON, md5hex over UTF-8 of (JSON + time + sign key), as
        /// ProcedureCheckVersion checks it. ClientVersionInfo is the version info as a JSON string.
        /// </summary>
        private string CheckVersion()
        {
            JsonData info = new JsonData();
            info["ForceUpdateGame"] = false;
            info["ForceUpdateGameType"] = 0;
            info["ForceUpdateGameUri"] = "";
            info["LatestGameVersion"] = LatestGameVersion;
            info["InternalResourceVersion"] = InternalResourceVersion;
            info["UpdatePrefixUri"] = BaseUrl + "res";
            info["VersionListLength"] = m_VersionList.Length;
            info["VersionListHashCode"] = Crc(m_VersionList);
            info["VersionListCompressedLength"] = m_VersionListCompressed.Length;
            info["VersionListCompressedHashCode"] = Crc(m_VersionListCompressed);
            JsonData model = new JsonData();
            model["ClientVersionInfo"] = info.ToJson();
            string json = Reply(0, model);
            string time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(json + time + VersionSignKey));
            return Convert.ToHexStringLower(hash) + time + json;
        }

        private string GetAdParams(JsonData body)
        {
            JsonData model = new JsonData();
            model["AdPlayId"] = Interlocked.Increment(ref m_AdPlayId);
            model["AdList"] = NewArray();
            AdParam ad;
            string adName = GetString(body, "AdName");
            if (adName == null || !AdTable.TryGetValue(adName, out ad))
            {
                return Reply(1, model);
            }
            JsonData item = new JsonData();
            item["AdCode"] = ad.Code;
            item["AdBoss"] = ad.Boss;
            item["AdWidth"] = ad.Width;
            item["AdHeight"] = ad.Height;
            model["AdList"].Add(item);
            return Reply(0, model);
        }

        /// <summary>
        /// Sets whichever of UserStar, NickName, HeadId the body carries; replies with the user's info.
        /// </summary>
        private string ChangeUserInfo(JsonData body)
        {
            string userId = GetString(body, "UserId");
            if (string.IsNullOrEmpty(userId))
            {
                JsonData empty = new JsonData();
                empty.SetJsonType(JsonType.Object);
                return Reply(1, empty);
            }
            string star = GetString(body, "UserStar");
            string nickName = GetString(body, "NickName");
            string headId = GetString(body, "HeadId");
            lock (m_Users)
            {
                JsonData user;
                if (!m_Users.TryGetValue(userId, out user))
                {
                    user = new JsonData();
                    user["UserId"] = userId;
                    user["UserStar"] = 0;
                    user["NickName"] = "";
                    user["HeadId"] = 1;
                    m_Users[userId] = user;
                }
                if (star != null)
                {
                    user["UserStar"] = int.Parse(star);
                }
                if (nickName != null)
                {
                    user["NickName"] = nickName;
                }
                if (headId != null)
                {
                    user["HeadId"] = int.Parse(headId);
                }
                return Reply(0, user);
            }
        }

        private static JsonData ReadBody(HttpListenerRequest request)
        {
            string text;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            JsonData body = JsonMapper.ToObject(text);
            if (body == null || !body.IsObject)
            {
                throw new FormatException("body is not a JSON object");
            }
            return body;
        }

        private static string GetString(JsonData body, string key)
        {
            return body.ContainsKey(key) && body[key] != null ? body[key].ToString() : null;
        }

        private static string Reply(int result, JsonData model)
        {
            JsonData reply = new JsonData();
            reply["Result"] = result;
            reply["ModelObject"] = model;
            return reply.ToJson();
        }

        private static JsonData NewArray()
        {
            JsonData array = new JsonData();
            array.SetJsonType(JsonType.Array);
            return array;
        }

        private static int Crc(byte[] data)
        {
            return (int)Crc32.HashToUInt32(data);
        }
    }
}
