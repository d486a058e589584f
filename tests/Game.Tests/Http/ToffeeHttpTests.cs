/*
 * Runs the HTTP client against a local HttpListener on a free loopback port. Each test instance
 * gets its own server, started in the constructor and closed in Dispose. Serve answers each
 * request with the fixed text in _answer, or with a success envelope whose data.seen echoes the
 * method, path, decoded query and decoded body. Wait starts a send and steps the engine loop until
 * the callback fires, an optional condition holds, or ten seconds pass. It returns null when no
 * response came.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FJson;
using Framework.NetWork.ToffeeHttp;
using Framework.Utils.SingletonTemplate;
using ToffeeHttp.Runtime;
using ToffeeHttp.Runtime.Core;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests.Http
{
    public class ToffeeHttpTests : EngineTest
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// FreePort binds port 0 so the system assigns an unused port, reads that port and releases
        /// it.
        /// </summary>
        private readonly int _port = FreePort();
        /// <summary>Text the server answers with; null answers with an envelope of what it saw.</summary>
        private string _answer;

        public ToffeeHttpTests()
        {
            _listener.Prefixes.Add($"http://127.0.0.1:{_port}/");
            _listener.Start();
            // Serve runs on a background task for the lifetime of the listener.
            Task.Run(Serve);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Closing the listener makes GetContextAsync throw, and that ends the loop.
                    return;
                }
                var request = context.Request;
                var body = new StreamReader(request.InputStream).ReadToEnd();
                // The query keeps its leading '?', and an empty body leaves a trailing space. A
                // GET therefore reads "GET /time ?name=苗&n=3 ", while a POST with an empty query
                // shows two spaces in a row.
                var seen = $"{request.HttpMethod} {request.Url.AbsolutePath} {WebUtility.UrlDecode(request.Url.Query)} {WebUtility.UrlDecode(body)}";
                // _answer is read on every request, so a test can change the reply between sends.
                var text = _answer ?? FJsonUtility.ToJson(new Dictionary<string, object>
                {
                    ["code"] = 200, ["message"] = "ok", ["data"] = new Dictionary<string, object> { ["seen"] = seen }
                });
                var bytes = Encoding.UTF8.GetBytes(text);
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        }

        public override void Dispose()
        {
            // Closing the listener before the base cleanup stops Serve.
            _listener.Close();
            base.Dispose();
        }

        private static HttpResponse Wait(Action<Action<HttpResponse>> send, Func<bool> until = null)
        {
            HttpResponse response = null;
            send(r => response = r);
            var clock = Stopwatch.StartNew();
            // A null until never stops the wait, and without a response the loop gives up after
            // ten seconds.
            while (response == null && until?.Invoke() != true && clock.Elapsed.TotalSeconds < 10)
            {
                // Stepping the engine advances the client's request and delivers its callback.
                EngineLoop.Step();
                Thread.Sleep(2);
            }
            return response;
        }

        /// <summary>
        /// One non-ASCII text value and one integer check how the fields are encoded.
        /// </summary>
        private static HttpRequestData Fields(HttpRequestType type)
        {
            var data = new HttpRequestData(type);
            data.AddField("name", "苗");
            data.AddField("n", 3);
            return data;
        }

        [Theory]
        [InlineData(HttpRequestType.GET, "GET /time ?name=苗&n=3 ")]
        [InlineData(HttpRequestType.POST, "POST /time  name=苗&n=3")]
        public void QuickHttpSendReturnsTheEnvelope(HttpRequestType type, string seen)
        {
            var client = SingletonBase<ToffeeHttpClient, HttpClient>.Instance;
            var response = Wait(done => client.QuickHttpSend($"127.0.0.1:{_port}/time", Fields(type), done, 5));
            Assert.True(response.IsSuccess);
            Assert.Equal("ok", response.Message);
            Assert.Equal(seen, response.ObjectData.GetObject<string>("seen"));
            // The server's data is an object, so ArrayData stays null.
            Assert.Null(response.ArrayData);
        }

        [Fact]
        public void GetFieldsReachTheServerWhole()
        {
            var data = new HttpRequestData(HttpRequestType.GET);
            data.AddField("q", "C# & F#");
            data.AddField("n", "1=1");
            var response = Wait(done => new ToffeeHttpClient().QuickHttpSend($"127.0.0.1:{_port}/find", data, done, 5));
            // The server decodes the query before echoing it, so this text appears only if the
            // client escaped '#', '&', '=' and the space. An unescaped '#' would have cut the
            // query short.
            Assert.Equal("GET /find ?q=C# & F#&n=1=1 ", response.ObjectData.GetObject<string>("seen"));
        }

        /// <summary>
        /// Serves as both the request-header hook and the response handler, logging each call.
        /// Accept is the value OnBeforeResponse returns.
        /// </summary>
        private class Hooks : IRequestHeader, IResponseHandler
        {
            public readonly List<string> Calls = new List<string>();
            public bool Accept = true;

            public void OnBeforeRequest(UnityWebRequest request, HttpRequestData data) => Calls.Add("header " + data.StringData());

            public bool OnBeforeResponse(HttpResponse httpResponse)
            {
                Calls.Add("response " + httpResponse.Code);
                return Accept;
            }
        }

        [Fact]
        public void ServerGroupSendsToItsAddressThroughItsHooks()
        {
            var client = new ToffeeHttpClient();
            var hooks = new Hooks();
            // Registers a server group named "game" at the listener's address, with the hooks in
            // both roles.
            client.AppendServer<DefaultRequestHandler, MsgChannelDefault>(hooks, hooks, "127.0.0.1", _port, 5, "game");
            // Sending to a group that was never registered throws.
            Assert.Throws<Exception>(() => client.HttpSend("other", "/x", Fields(HttpRequestType.GET), _ => { }));

            var response = Wait(done => client.HttpSend("game", "/api/sign", Fields(HttpRequestType.POST), done));
            Assert.Equal("POST /api/sign  name=苗&n=3", response.ObjectData.GetObject<string>("seen"));
            // The header hook sees the fields percent-encoded as UTF-8, and the response hook sees
            // code 200.
            Assert.Equal(new[] { "header name=%E8%8B%97&n=3", "response 200" }, hooks.Calls);

            hooks.Accept = false;
            _answer = "{\"code\":7,\"data\":[1,2]}";
            // Because the handler now refuses the response, the callback never fires. The wait
            // ends once the hooks have logged four calls, instead of running out the ten seconds.
            var refused = Wait(done => client.HttpSend("game", "/api/list", Fields(HttpRequestType.GET), done), () => hooks.Calls.Count == 4);
            Assert.Null(refused);
            Assert.Equal("response 7", hooks.Calls[^1]);
        }

        [Theory]
        [InlineData("refused", -100, true)]
        [InlineData("not json", -1, false)]
        public void FailuresGiveErrorEnvelopes(string answer, int code, bool netError)
        {
            // "refused" aims at a fresh free port with no listener, which gives a network error
            // with code -100. "not json" reaches the server and gives -1 without a network error.
            var port = answer == "refused" ? FreePort() : _port;
            _answer = answer;
            var response = Wait(done => new ToffeeHttpClient().QuickHttpSend($"http://127.0.0.1:{port}/", new HttpRequestData(HttpRequestType.GET), done, 1));
            Assert.Equal(code, response.Code);
            Assert.Equal(netError, response.IsNetError);
            Assert.False(response.IsSuccess);
        }
    }
}
