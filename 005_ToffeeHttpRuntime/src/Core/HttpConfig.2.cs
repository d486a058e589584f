using System;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime.Core
{
    /// <summary>
    /// Serializable covers only the fields Unity can store; the four interface-typed handler fields
    /// are plain interface references and must be assigned in code.
    /// </summary>
    [Serializable]
    public struct HttpConfig
    {
        public string ServerPath;
        public int Port;
        public int TimeOut;
        public IRequestHandler RequestHandler;
        public IMsgChannel MsgChannel;
        public IRequestHeader RequestHeader;
        public IResponseHandler ResponseHandler;
    }

    public enum HttpRequestType
    {
        GET,
        POST
    }
    
    //通道交互
    public interface IMsgChannel
    {
        /// <summary>
        /// Returns the decoded message from a finished request.
        /// </summary>
        object Decoder(UnityWebRequest response);

        HttpRequestData Encoder(HttpRequestData msg);
    }
    
    //配置交互
    public interface IRequestHandler
    {
        UnityWebRequest RequestCreate(Uri uri, HttpRequestData data);
    }
    //配置交互
    public interface IRequestHeader
    {
        void OnBeforeRequest(UnityWebRequest request,HttpRequestData data);
    }
    
    public interface IResponseHandler
    {
        //true 正常
        bool OnBeforeResponse(HttpResponse httpResponse);
    }
}
