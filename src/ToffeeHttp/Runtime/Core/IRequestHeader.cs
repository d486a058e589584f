/*
 * Hook that CreateHttpRequest calls with the built web request and its data before returning it.
 */
using ToffeeHttp.Runtime.Core;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime.Core
{
    
    
    
    
    public interface IRequestHeader
    {
        void OnBeforeRequest(UnityWebRequest request,HttpRequestData data);
    }
}
