/*
 * Leaves request data unchanged and returns the raw response bytes as Content, which
 * HttpResponse.JsonObject reports as parse failure with code -1.
 */
using ToffeeHttp.Runtime.Core;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime
{
    /// <summary>
    /// 字节数据
    /// </summary>
    public class MsgChannelBytes : IMsgChannel
    {
        public object Decoder(UnityWebRequest response)
        {
            return response.downloadHandler.data;
        }

        public HttpRequestData Encoder(HttpRequestData msg)
        {
            return msg;
        }
    }
}
