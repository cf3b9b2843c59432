// Stand-in for the engine's web requests (UnityEngine.Networking.UnityWebRequest). The request
// is real, made through HttpClient when it is sent; the coroutine that yields it goes on in the
// next frame.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage request;

        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(HttpMethod method, string uri) { request = new HttpRequestMessage(method, uri); }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri);

        public static UnityWebRequest Post(string uri, string postData, string contentType) =>
            new UnityWebRequest(HttpMethod.Post, uri) { request = { Content = new StringContent(postData, Encoding.UTF8, contentType) } };

        // A content header goes on the body; a header that HTTP keeps for answers is not sent.
        public void SetRequestHeader(string name, string value)
        {
            if (!request.Headers.TryAddWithoutValidation(name, value) && request.Content != null)
            {
                request.Content.Headers.Remove(name);
                request.Content.Headers.TryAddWithoutValidation(name, value);
            }
        }

        /// <summary>
        /// The call blocks until the whole answer is read and returns an operation that is already
        /// done, unlike Unity, which sends in the background and returns a
        /// UnityWebRequestAsyncOperation that finishes later.
        /// </summary>
        public AsyncOperation SendWebRequest()
        {
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                {
                    downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    if (result == Result.ProtocolError)
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (HttpRequestException)
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host";
            }
            return new AsyncOperation { isDone = true };
        }

        public void Dispose() => request.Dispose();
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
