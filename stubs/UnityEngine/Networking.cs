// Stand-in for Unity's UnityWebRequest: real HTTP through HttpClient, sent on a worker; the answer is there on the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public abstract class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Stand-in setting: a URL start sent to another address instead, for a game server that has a stand-in on this
        /// machine (the forum's host goes to ForumServer's loopback server).
        /// </summary>
        public static readonly Dictionary<string, Func<string>> redirects = new Dictionary<string, Func<string>>
        {
            ["https://forum-api.example"] = () => ForumServer.ForumServerStandIn.Address,
        };
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private Task _task;
        private UnityWebRequestAsyncOperation _op;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;

        public void SetRequestHeader(string name, string value) => _headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            _op = new UnityWebRequestAsyncOperation();
            _task = Task.Run(Send);
            Player.onUpdate += Poll;
            return _op;
        }

        /// <summary>The answer is waited for on the next frame, so a run repeats exactly whatever the network's speed.</summary>
        private void Poll()
        {
            // This blocks the frame until the answer is in, so the operation completes on the
            // first update after sending. In Unity, the request finishes whenever the response
            // arrives, which can be many frames later.
            _task.Wait();
            Player.onUpdate -= Poll;
            _op.Complete();
        }

        private async Task Send()
        {
            try
            {
                string target = url;
                foreach (var redirect in redirects)
                {
                    if (target.StartsWith(redirect.Key)) target = redirect.Value() + target.Substring(redirect.Key.Length);
                }
                using var message = new HttpRequestMessage(new HttpMethod(method), target);
                string contentType = null;
                foreach (var h in _headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                    else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                if (uploadHandler?.data != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                    if (contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                // A timeout of zero gives a 100-second limit in this stub; in Unity, zero means
                // the request never times out.
                using var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : TimeSpan.FromSeconds(100));
                using var response = await Client.SendAsync(message, cts.Token);
                responseCode = (long)response.StatusCode;
                var bytes = await response.Content.ReadAsByteArrayAsync();
                if (downloadHandler != null) downloadHandler.data = bytes;
                if (response.IsSuccessStatusCode) result = Result.Success;
                else
                {
                    error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                    result = Result.ProtocolError;
                }
            }
            catch (Exception e)
            {
                error = e is TaskCanceledException ? "Request timeout" : e.Message;
                result = Result.ConnectionError;
            }
        }

        public void Dispose()
        {
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }
    }
}
