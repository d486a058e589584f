/*
 * Settings for one server group (address, port, timeout in seconds, and the handler, channel,
 * header and response objects), which ToffeeHttpClient.CreateHttpRequest combines into one
 * request; HttpRequestType selects GET or POST.
 */
namespace ToffeeHttp.Runtime.Core
{
    public class HttpConfig
    {
        public string ServerPath { get; set; }

        public int Port { get; set; } = 80;

        public int TimeOut { get; set; } = 5;
        
        public int ConnectCount { get; set; } = 5;

        public IRequestHandler RequestHandler { set; get; }
        
        public IMsgChannel MsgChannel { set; get; }
        public IRequestHeader RequestHeader { set; get; }
        
        public IResponseHandler ResponseHandler { set; get; }
   
    }

    public enum HttpRequestType
    {
        GET,
        POST
    }
}
