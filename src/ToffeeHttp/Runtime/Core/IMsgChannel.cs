/*
 * Converts between request data and response content: HttpRequest calls Encoder before the web
 * request is built and Decoder on completion to produce Content.
 */
using FJson;
using FJson.Core;
using ToffeeHttp.Runtime.Core;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime.Core
{
    public interface IMsgChannel
    {
        /// <summary>
        /// 解码器
        /// </summary>
        object Decoder(UnityWebRequest response);
        /// <summary>
        /// 编码器
        /// </summary>
        HttpRequestData Encoder(HttpRequestData msg);
    }
}
