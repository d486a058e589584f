/*
 * Sends HTTP requests either through named server groups or directly to a full URL. A group maps a
 * name to an HttpConfig added by AppendServer or replaced wholesale by SetServerConfig.
 * CreateHttpRequest looks the group up, builds the URI, and applies the timeout and header hook;
 * HttpSend then sends the result. QuickHttpSend bypasses the table, fills missing handlers with
 * defaults and calls no header hook.
 */
using System;
using System.Collections.Generic;
using ToffeeHttp.Runtime.Core.ResponseHandler;
using UnityEngine.Networking;
using Uri = System.Uri;

namespace ToffeeHttp.Runtime.Core
{
    public class ToffeeHttpClient
    {
        #region 外网预留接口

        Dictionary<string, HttpConfig> _httpConfigs = new Dictionary<string, HttpConfig>();


        public void SetServerConfig(Dictionary<string, HttpConfig> configs)
        {
            if (configs != null)
            {
                // The caller's dictionary becomes the table itself, replacing every group added
                // before; null is ignored.
                _httpConfigs = configs;
            }
        }


        /// <summary>
        /// Creates the handler and channel through their parameterless constructors. requestHeader
        /// must not be null, because CreateHttpRequest calls it without a check; NoneRequestHeader
        /// gives a no-op.
        /// </summary>
        public void AppendServer<TRequestHandler, TMsgChannel>(
            IRequestHeader requestHeader,
            IResponseHandler responseHandler,
            string serverPath,
            int port,
            int timeOut,
            string serverGroup) where TRequestHandler : IRequestHandler, new() where TMsgChannel : IMsgChannel, new()
        {
            var handler = new TRequestHandler();
            var channel = new TMsgChannel();
            AppendServer(handler, channel, requestHeader, responseHandler, serverPath, port, timeOut, serverGroup);
        }

        public void AppendServer(IRequestHandler requestHandler,
            IMsgChannel channel,
            IRequestHeader requestHeader,
            IResponseHandler responseHandler,
            string serverPath,
            int port,
            int timeOut,
            string serverGroup)
        {
            _httpConfigs[serverGroup] =
                new HttpConfig
                {
                    ServerPath = HttpCheck(serverPath),
                    Port = port,
                    TimeOut = timeOut,
                    RequestHandler = requestHandler,
                    MsgChannel = channel,
                    RequestHeader = requestHeader,
                    ResponseHandler = responseHandler,
                };
        }

        public bool HasServer(string serverGroup)
        {
            return _httpConfigs.ContainsKey(serverGroup);
        }
        
        
        /// <summary>
        /// HTTP请求封装方法
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="data"></param>
        /// <param name="callback"></param>
        /// <param name="timeOut"></param>
        public void QuickHttpSend(string uri,
            HttpRequestData data,
            Action<HttpResponse> callback,int timeOut)
        {
            QuickHttpSend(uri, data, callback, null, null, null,timeOut);
        }


        public void QuickHttpSend(string uri,
            HttpRequestData data, Action<HttpResponse> callback, IMsgChannel msgChannel,int timeOut=3)
        {
            // The default timeout here is 3 seconds, while the full overload defaults to 20.
            QuickHttpSend(uri, data, callback, null, null, msgChannel, timeOut);
        }

        public void QuickHttpSend(string uri,
            HttpRequestData data, Action<HttpResponse> callback
            , IResponseHandler responseHandler = null
            , IRequestHandler requestHandler = null
            , IMsgChannel msgChannel = null
            ,int timeOut = 20)
        {
            // Defaults: GET appends a query string and POST sends a form, the response is decoded
            // as text, and every response reaches the callback.
            requestHandler ??= new DefaultRequestHandler();
            msgChannel ??= new MsgChannelDefault();
            responseHandler ??= new NoneResponseHandler();

            var request = new HttpRequest(responseHandler, requestHandler, msgChannel, new Uri(HttpCheck(uri)), data);
            // UnityWebRequest.timeout is in seconds; 0 means no limit.
            request.webRequest.timeout = timeOut;
            //开始HTTP请求发送
            request.Send(callback);
        }

        #endregion


        public void HttpSend(string serverGroup,
            string path,
            HttpRequestData data,
            Action<HttpResponse> callback)
        {
            var request = CreateHttpRequest(path, data, serverGroup);
            //开始网络请求
            request.Send(callback);
        }

        public HttpRequest CreateHttpRequest(string path,
            HttpRequestData data,
            string serverGroup)
        {
            // An unknown group throws rather than falling back to any server.
            if (!_httpConfigs.ContainsKey(serverGroup))
            {
                throw new Exception("无效ServerGroup，请检查是否配置了指定服务器接口");
            }

            HttpConfig config = _httpConfigs[serverGroup];
            var uri = new Uri(config.ServerPath + ":" + config.Port + path);
            var request = new HttpRequest(config.ResponseHandler, config.RequestHandler, config.MsgChannel, uri, data);
            request.webRequest.timeout = config.TimeOut;
            // Runs after the timeout is set, so the hook sees the final web request; the caller
            // can still change it before Send.
            config.RequestHeader.OnBeforeRequest(request.webRequest, data);
            return request;
        }

        string HttpCheck(string url)
        {
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                url = url.Insert(0, "http://");
            return url;
        }
    }
}
