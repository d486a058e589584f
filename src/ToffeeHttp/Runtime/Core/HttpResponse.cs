/*
 * Holds a finished request's decoded Content and its UnityWebRequest, and parses Content with
 * FJson into an object with code, message and data that the other properties read. A successful
 * parse is cached in _jsonObject. On a connection or protocol error the getter always returns a
 * fixed object with code -100; when Content is a byte array, null, or not valid JSON, it returns
 * code -1 instead. IsSuccess needs no network error and a code of 200.
 */
using FJson;
using FJson.Core;
using UnityEngine.Networking;

namespace ToffeeHttp.Runtime.Core
{
    public class HttpResponse
    {
        public object Content;
        private JsonObject _jsonObject;

        public UnityWebRequest WebRequest;

        public JsonObject JsonObject
        {
            get
            {
                // Runs on every access during a network error and replaces any cached object; a
                // ProtocolError such as an HTTP 500 reports -100 even when the body holds JSON.
                if (IsNetError)
                {
                    _jsonObject = new JsonObject();
                    _jsonObject.Put("code", -100);
                    _jsonObject.Put("message", "网络错误!");
                    _jsonObject.Put("data", null);
                }


                if (_jsonObject != null)
                    return _jsonObject;

                try
                {
                    // Byte content from MsgChannelBytes cannot be parsed, so it is thrown into the
                    // catch and reported as code -1.
                    if (!(Content is byte[]))
                    {
                        _jsonObject = FJsonUtility.ToObject(Content.ToString());
                    }
                    else
                    {
                        throw new System.Exception("HttpResponse.Content is byte[]");
                    }

                    return _jsonObject;
                }
                catch (System.Exception)
                {
                    _jsonObject = new JsonObject();
                    _jsonObject.Put("code", -1);
                    _jsonObject.Put("message", "网络数据解析失败!");
                    _jsonObject.Put("data", null);
                    return _jsonObject;
                }
            }
        }

        /// <summary>
        /// 请求状态码
        /// </summary>
        public int Code => IsNetError ? -100 : JsonObject.GetObject<int>("code");


        /// <summary>
        /// 返回描述
        /// </summary>
        public string Message => JsonObject.GetObject<string>("message");


        /// <summary>
        /// 数据对象
        /// </summary>
        public JsonObject ObjectData => JsonObject.IsJsonObject("data") ? JsonObject.GetJsonObject("data") : null;


        /// <summary>
        /// 数据列表
        /// </summary>
        public JsonArray ArrayData => JsonObject.IsJsonArray("data") ? JsonObject.GetJsonArray("data") : null;


        /// <summary>
        /// 请求成功状态
        /// </summary>
        public bool IsSuccess => !IsNetError && Code == 200;

        /// <summary>
        /// 网络错误
        /// </summary>
        public bool IsNetError => WebRequest.result == UnityWebRequest.Result.ConnectionError || WebRequest.result == UnityWebRequest.Result.ProtocolError;

    }
}
