// Stand-in for the Unity engine: UnityWebRequest (UnityEngine.Networking). The HTTP is real, done by
// System.Net.Http on a background task; the operation finishes on the main thread at the start of a frame,
// and FrameRunner.Pending counts the requests in flight.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient http_g = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> headers_ = new Dictionary<string, string>();
        private HttpResponseMessage response_;

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }
        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public void SetRequestHeader(string name, string value) { headers_[name] = value; }

        /// <summary>
        /// Sending the same request twice starts a second request here. Unity throws an
        /// InvalidOperationException when a request that was already sent is sent again.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            FrameRunner.Pending++;
            Task.Run(async () =>
            {
                try
                {
                    var msg = new HttpRequestMessage(new HttpMethod(method), url);
                    if (uploadHandler != null) msg.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                    foreach (var h in headers_)
                    {
                        if (msg.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) msg.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                        else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (var cts = timeout > 0 ? new CancellationTokenSource(timeout * 1000) : new CancellationTokenSource())
                    {
                        response_ = await http_g.SendAsync(msg, cts.Token);
                        var body = await response_.Content.ReadAsByteArrayAsync(cts.Token);
                        responseCode = (long)response_.StatusCode;
                        if (downloadHandler != null) downloadHandler.data = body;
                        isHttpError = responseCode >= 400;
                        if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response_.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e is OperationCanceledException ? "Request timeout" : e.Message;
                }
                FrameRunner.Post(() =>
                {
                    isDone = true;
                    if (FrameRunner.Pending > 0) FrameRunner.Pending--;
                    op.finish();
                });
            });
            return op;
        }

        public void Dispose() { response_?.Dispose(); }
    }
}
