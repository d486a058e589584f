/*
 * Leaves request data unchanged and decodes the response body as text for JSON parsing;
 * QuickHttpSend uses it when no channel is given.
 */
using ToffeeHttp.Runtime.Core;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime
{
    public class MsgChannelDefault : IMsgChannel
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
