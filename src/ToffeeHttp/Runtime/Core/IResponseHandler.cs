/*
 * Runs on each completed response; returning false skips the caller's callback.
 */
namespace ToffeeHttp.Runtime.Core
{
    public interface IResponseHandler
    {
        /// <summary>
        /// 请求前处理
        /// </summary>
        bool OnBeforeResponse(HttpResponse httpResponse);
    }
}
