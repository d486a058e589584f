using System;
using UnityEngine.Networking;
using Uri = System.Uri;

namespace ToffeeHttp.Runtime.Core
{
    public class DefaultRequestHandler : IRequestHandler
    {
        /// <summary>
        /// GET puts the fields into the query string; every other request type posts them as form
        /// fields.
        /// </summary>
        public UnityWebRequest RequestCreate(Uri uri, HttpRequestData data)
        {
            if (data.RequestType == HttpRequestType.GET)
            {
                string param = data.StringData();
                // A leading "?" is added unless the string already starts with one, so "a=1"
                // becomes "?a=1" appended to the path.
                if (!string.IsNullOrEmpty(param) && param.IndexOf('?') != 0) param = "?" + param;
                // The query is appended to OriginalString as is; StringData has already URL-escaped
                // its keys and values.
                return UnityWebRequest.Get(new Uri(uri.OriginalString + param));
            }
            else
            {
                return UnityWebRequest.Post(new Uri(uri.OriginalString), data.FormData());
            }
        }
    }
}
