/*
 * Builds the UnityWebRequest from a URI and the encoded data; HttpRequest calls it from its
 * constructor.
 */
using System;
using UnityEngine.Networking;
using Uri = System.Uri;

namespace ToffeeHttp.Runtime.Core
{
    public interface IRequestHandler
    {
        /// <summary>
        /// 构建请求
        /// </summary>
        UnityWebRequest RequestCreate(Uri uri, ToffeeHttp.Runtime.Core.HttpRequestData data);
    }
}
