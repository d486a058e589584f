/*
 * Behaves the same as MsgChannelDefault: request data passes through unchanged and the response
 * body is returned as text, which HttpResponse can parse.
 */
using ToffeeHttp.Runtime.Core;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime
{
    /// <summary>
    /// 文本
    /// </summary>
    public class MsgChannelString : IMsgChannel
    {
        public object Decoder(UnityWebRequest response)
        {
            return response.downloadHandler.text;
        }

        public HttpRequestData Encoder(HttpRequestData msg)
        {
            return msg;
        }
    }
}
