/*
 * Collects string fields for one request and renders them three ways: as a WWWForm for POST
 * bodies, as an escaped query string for GET, and as a plain join of values that GetMD5 signs. All
 * fields share one dictionary, so adding a key twice keeps only the last value. The request type
 * is fixed at construction and defaults to POST.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace ToffeeHttp.Runtime.Core
{
    public class HttpRequestData
    {
        private HttpRequestType _requestType;

        public HttpRequestType RequestType => _requestType;

        Dictionary<string, string> _objects;

        
        public WWWForm FormData()
        {
            WWWForm data = new WWWForm();
            foreach (string key in _objects.Keys)
            {
                data.AddField(key, _objects[key]);
            }

            return data;
        }


        /// <summary>
        /// 拼接所有值作为字符串
        /// </summary>
        /// <returns></returns>
        public string ValueStringData()
        {
            // Values are joined in dictionary enumeration order with no separator, so fields a="1"
            // and b="23" give "123"; keys are left out.
            string str = "";
            foreach (string val in _objects.Values)
            {
                str += val;
            }

            return str;
        }

        /// <summary>
        /// 拼接成WEB请求字符串
        /// </summary>
        /// <returns></returns>
        public string StringData()
        {
            var str = "";
            var dic = _objects;
            var keys = dic.Keys;
            if (keys.Count > 0)
            {
                foreach (var k in keys)
                {
                    // Keys and values are URL-escaped; for two fields the result is "a=1&b=2".
                    str += Uri.EscapeDataString(k) + "=" + Uri.EscapeDataString(dic[k]) + "&";
                }

                // Drops the trailing '&' left by the loop; with no fields the method returns "".
                str = str.Remove(str.Length - 1);
            }

            return str;
        }

        public HttpRequestData(HttpRequestType requestType = HttpRequestType.POST)
        {
            _requestType = requestType;
            _objects = new Dictionary<string, string>();
        }

        public void AddField(string key, string value)
        {
            _objects[key] = value;
        }

        public void AddField(string key, int value)
        {
            AddField(key, value.ToString());
        }

        /// <summary>
        /// Hashes the joined values plus confuse as UTF-8 bytes, then writes each hash byte as two
        /// lowercase hex digits (0x0a becomes "0a"), giving 32 characters for the 16-byte digest.
        /// </summary>
        public string GetMD5(string confuse)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            var tempString = ValueStringData() + confuse;
            var tempBytes = System.Text.Encoding.UTF8.GetBytes(tempString);
            //开始加密
            var hash = md5.ComputeHash(tempBytes, 0, tempBytes.Length);
            md5.Clear();
            //拼接成字符串
            var hex = string.Empty;
            for (int i = 0; i < hash.Length; i++)
            {
                hex += Convert.ToString(hash[i], 16).PadLeft(2, '0');
            }
            return hex.PadLeft(32, '0');
        }
    }
}
