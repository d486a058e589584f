/*
 * Exposes ToffeeHttpClient through SingletonBase; the class body is empty, so all behavior comes
 * from that base.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Security.Cryptography;
using FJson;
using FJson.Core;
using Framework.Utils.SingletonTemplate;

namespace Framework.NetWork.ToffeeHttp
{
    public class HttpClient : SingletonBase<global::ToffeeHttp.Runtime.Core.ToffeeHttpClient, HttpClient>
    {
    }
}
