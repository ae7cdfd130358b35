// Stand-in for GameFramework's web request module: real HTTP requests whose replies come back as events from the component's Update.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using GameFramework;

namespace UnityGameFramework.Runtime
{
    internal static class Http
    {
        public const int TimeoutSeconds = 30;

        public static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(TimeoutSeconds) };

        /// <summary>
        /// The frame loop runs on a simulated clock: the Update that takes a reply waits for it, so
        /// the reply comes in the same frame however fast the loop runs.
        /// </summary>
        public static T Wait<T>(Task<T> task)
        {
            try
            {
                return task.GetAwaiter().GetResult();
            }
            catch (TaskCanceledException)
            {
                throw new GameFrameworkException("Request timeout.");
            }
        }
    }

    /// <summary>
    /// POST when there is post data (sent as is, a UTF-8 JSON body), else GET. The request starts
    /// at once; this component's next Update takes its reply and fires WebRequestSuccess
    /// (status 2xx) or WebRequestFailure.
    /// </summary>
    public sealed class WebRequestComponent : GameFrameworkComponent
    {
        private sealed class Request
        {
            public int SerialId;
            public object UserData;
            public Task<HttpResponseMessage> Response;
        }

        private readonly FrameQueue m_Queue = new FrameQueue();
        private int m_Serial;

        public int AddWebRequest(string webRequestUri, byte[] postData, object userData)
        {
            if (string.IsNullOrEmpty(webRequestUri))
            {
                throw new GameFrameworkException("Web request uri is invalid.");
            }
            Request request = new Request();
            request.SerialId = ++m_Serial;
            request.UserData = userData;
            if (postData != null)
            {
                ByteArrayContent content = new ByteArrayContent(postData);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json") { CharSet = "utf-8" };
                request.Response = Http.Client.PostAsync(webRequestUri, content);
            }
            else
            {
                request.Response = Http.Client.GetAsync(webRequestUri);
            }
            m_Queue.Add(() => Finish(request));
            return request.SerialId;
        }

        private void Update()
        {
            m_Queue.Run();
        }

        private void Finish(Request request)
        {
            string errorMessage;
            try
            {
                using (HttpResponseMessage response = Http.Wait(request.Response))
                {
                    byte[] bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        FireEvent(new WebRequestSuccessEventArgs(request.SerialId, bytes, request.UserData));
                        return;
                    }
                    errorMessage = string.Format("HTTP/{0} {1} {2}", response.Version.ToString(), ((int)response.StatusCode).ToString(), response.ReasonPhrase);
                }
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }
            FireEvent(new WebRequestFailureEventArgs(request.SerialId, errorMessage, request.UserData));
        }
    }

    public sealed class WebRequestSuccessEventArgs : FrameworkEventArgs<WebRequestSuccessEventArgs>
    {
        private readonly byte[] m_WebResponseBytes;

        public WebRequestSuccessEventArgs(int serialId, byte[] webResponseBytes, object userData)
        {
            SerialId = serialId;
            m_WebResponseBytes = webResponseBytes;
            UserData = userData;
        }

        public int SerialId { get; private set; }
        public object UserData { get; private set; }

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }
    }

    public sealed class WebRequestFailureEventArgs : FrameworkEventArgs<WebRequestFailureEventArgs>
    {
        public WebRequestFailureEventArgs(int serialId, string errorMessage, object userData)
        {
            SerialId = serialId;
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public int SerialId { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
    }
}
