/*
 * Returns true for every response, so the callback, when given, always runs.
 */
namespace ToffeeHttp.Runtime.Core.ResponseHandler
{
    public class NoneResponseHandler : IResponseHandler
    {
        public bool OnBeforeResponse(HttpResponse httpResponse)
        {
            return true;
        }
    }
}
