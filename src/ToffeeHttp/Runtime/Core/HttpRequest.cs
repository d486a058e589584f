/*
 * Wraps one UnityWebRequest. The constructor runs the data through the channel's Encoder and lets
 * the request handler build the web request. Send starts it, and on completion the channel's
 * Decoder turns the response into Content. The response handler then decides whether the caller's
 * callback runs.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime.Core
{
    public class HttpRequest
    {
        private Action<HttpResponse> _onComplete;
        private readonly IMsgChannel _msgChannel;
        private readonly IResponseHandler _responseHandler;
        public readonly UnityWebRequest webRequest;

        internal HttpRequest(IResponseHandler responseHandler, IRequestHandler handler, IMsgChannel channel, Uri uri,HttpRequestData data){
            
            _responseHandler = responseHandler;
            _msgChannel = channel;
            webRequest = handler.RequestCreate(uri, _msgChannel.Encoder(data));
            
        }

        public void Send(Action<HttpResponse> onComplete = null)
        {
            _onComplete = onComplete;
            webRequest.SendWebRequest().completed += OnRequestComplete;
        }

        void OnRequestComplete(AsyncOperation Obj)
        {
            HttpResponse httpResponse=new HttpResponse()
            {
                Content = _msgChannel.Decoder(webRequest),
                WebRequest = webRequest
            };
            OnResponse(httpResponse);
            // Disposal comes after the callback returns, so WebRequest must be read inside the
            // callback, not kept for later.
            webRequest.Dispose();
        }   

        void OnResponse(HttpResponse httpResponse)
        {
            //网络请求前处理
            if (_responseHandler.OnBeforeResponse(httpResponse))
            {
                //开始调用回传函数
                _onComplete?.Invoke(httpResponse);
            }   
        }
   

 
    }
}
