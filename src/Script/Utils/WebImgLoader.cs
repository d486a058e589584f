/*
 * Downloads a texture by URL and hands it to a callback, with an optional cache shared by all
 * loaders. Each loader tracks one pending request. A new load or Cancel replaces it, and a
 * completion that is no longer current returns early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Script.Utils
{
    /// <summary>
    /// 网络图片加载器：按地址下载贴图交给回调；一个加载器同时只有一个加载，新的加载或 Cancel 放弃未完成的那个
    /// </summary>
    public class WebImgLoader
    {
        /// <summary>
        /// 已下载的贴图，按地址
        /// </summary>
        private static readonly Dictionary<string, Texture2D> _cache = new Dictionary<string, Texture2D>();

        private UnityWebRequest _request;

        /// <summary>
        /// 加载图片；useCache 时先取缓存，下载成功后存入缓存。失败只记日志，不回调
        /// </summary>
        public void LoadTexture(string url, Action<Texture2D> onLoaded, bool useCache = false)
        {
            // Runs even on a cache hit, so a cached load also abandons a pending download.
            Cancel();
            // The cached != null check uses Unity's null comparison, which is also true for a
            // destroyed texture, so such an entry is downloaded again.
            if (useCache && _cache.TryGetValue(url, out var cached) && cached != null)
            {
                onLoaded?.Invoke(cached);
                return;
            }
            var request = UnityWebRequestTexture.GetTexture(url);
            _request = request;
            // The handler captures its own request. If a later load or Cancel has replaced
            // _request, the handler returns without calling back.
            request.SendWebRequest().completed += _ =>
            {
                if (_request != request)
                {
                    return;
                }
                _request = null;
                if (request.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogWarning($"WebImgLoader: {url} failed ({request.result})");
                    return;
                }
                var texture = DownloadHandlerTexture.GetContent(request);
                if (useCache)
                {
                    // Keyed by the exact URL string and shared by all loaders. A later successful
                    // load of the same URL overwrites the entry.
                    _cache[url] = texture;
                }
                onLoaded?.Invoke(texture);
            };
        }

        /// <summary>
        /// 放弃未完成的加载，其回调不再调用
        /// </summary>
        public void Cancel()
        {
            _request?.Dispose();
            // Clearing _request is what makes a completion that is still pending return early.
            _request = null;
        }
    }
}
