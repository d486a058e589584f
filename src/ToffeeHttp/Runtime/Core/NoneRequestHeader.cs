/*
 * Header hook that does nothing, leaving the web request exactly as the request handler built it.
 */
using ToffeeHttp.Runtime.Core;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime.Core
{
    public class NoneRequestHeader : IRequestHeader
    {
        public void OnBeforeRequest(UnityWebRequest request, HttpRequestData data)
        {
            
        }
    }
}
