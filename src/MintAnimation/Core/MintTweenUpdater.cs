/*
 * Drives every playing tween from one hidden object. Add creates that object on the first call and
 * lists a tween once. Update advances each listed tween by Time.deltaTime and drops it when it
 * reports it is no longer playing or when it throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MintAnimation.Core
{
    /// <summary>
    /// 隐藏的驱动对象：第一次播放时创建，每帧 Update 用 Time.deltaTime 推进正在播放的补间
    /// </summary>
    internal class MintTweenUpdater : MonoBehaviour
    {
        private static MintTweenUpdater _instance;
        private readonly List<MintTween> _tweens = new List<MintTween>();

        internal static void Add(MintTween tween)
        {
            if (_instance == null)
            {
                var go = new GameObject("[MintTweenUpdater]");
                // HideAndDontSave keeps the object out of the hierarchy and out of saved scenes,
                // and DontDestroyOnLoad keeps it across scene loads.
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<MintTweenUpdater>();
            }
            // A tween restarted while still listed is not added again, so it is not advanced twice
            // in one frame.
            if (!_instance._tweens.Contains(tween))
            {
                _instance._tweens.Add(tween);
            }
        }

        private void Update()
        {
            // Looping over a copy lets tweens be added or removed during the loop, for example by
            // an OnComplete that starts another tween.
            foreach (var tween in _tweens.ToArray())
            {
                bool playing;
                try
                {
                    playing = tween.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    // A tween whose target is gone stops instead of failing every frame.
                    Debug.LogException(e);
                    tween.Kill();
                    playing = false;
                }
                if (!playing)
                {
                    // Start calls Add again, so a stopped tween can be restarted.
                    _tweens.Remove(tween);
                }
            }
        }
    }
}
