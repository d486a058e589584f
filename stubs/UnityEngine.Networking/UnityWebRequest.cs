// Stand-in for Unity's UnityWebRequest: real HTTP through HttpClient, finished on the player loop; a host that is not loopback fails at once unless GAME_HOST_MAP (host=127.0.0.1:port,...) points it here.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };
        private readonly HttpMethod _method;
        private readonly Uri _uri;
        private readonly WWWForm _form;
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();

        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout { get; set; }

        public Result result { get; private set; }

        public DownloadHandler downloadHandler { get; internal set; } = new DownloadHandler();

        internal UnityWebRequest(HttpMethod method, Uri uri, WWWForm form)
        {
            _method = method;
            _uri = uri;
            _form = form;
        }

        public static UnityWebRequest Get(Uri uri) => new UnityWebRequest(HttpMethod.Get, uri, null);

        public static UnityWebRequest Post(Uri uri, WWWForm formData) => new UnityWebRequest(HttpMethod.Post, uri, formData);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            var target = MapHost(_uri);
            if (target == null)
            {
                EngineLoop.Post(() => Finish(operation, Result.ConnectionError, null));
                return operation;
            }
            var message = new HttpRequestMessage(_method, target);
            if (_form != null) message.Content = new FormUrlEncodedContent(_form.fields);
            if (timeout > 0) _cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            Send(message, operation);
            return operation;
        }

        private async void Send(HttpRequestMessage message, UnityWebRequestAsyncOperation operation)
        {
            Result outcome;
            byte[] body = null;
            try
            {
                using var response = await Client.SendAsync(message, _cancel.Token);
                body = await response.Content.ReadAsByteArrayAsync(_cancel.Token);
                outcome = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
            }
            catch (Exception)
            {
                outcome = Result.ConnectionError;
            }
            EngineLoop.Post(() => Finish(operation, outcome, body));
        }

        private void Finish(UnityWebRequestAsyncOperation operation, Result outcome, byte[] body)
        {
            downloadHandler.data = body ?? Array.Empty<byte>();
            result = outcome == Result.Success && !downloadHandler.Decode() ? Result.DataProcessingError : outcome;
            operation.Complete();
        }

        /// <summary>The address to reach: loopback as it is, a host named in GAME_HOST_MAP on this machine, else null.</summary>
        private static Uri MapHost(Uri uri)
        {
            var map = Environment.GetEnvironmentVariable("GAME_HOST_MAP") ?? "";
            foreach (var entry in map.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var pair = entry.Split('=', 2, StringSplitOptions.TrimEntries);
                if (pair.Length < 2 || !string.Equals(pair[0], uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
                var target = new Uri("http://" + pair[1]);
                return target.IsLoopback ? new UriBuilder(uri) { Scheme = "http", Host = target.Host, Port = target.Port }.Uri : null;
            }
            return uri.IsLoopback ? uri : null;
        }

        public void Dispose() => _cancel.Cancel();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        /// <summary>Turns the received bytes into the handler's content; false when they hold none.</summary>
        internal virtual bool Decode() => true;
    }
}
