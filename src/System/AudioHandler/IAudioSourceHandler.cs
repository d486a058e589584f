/*
 * Resolves audio names to clips loaded through AssetManager and counts how many times each loaded
 * clip has been handed out. The constructor snapshots the resource locations under the root path.
 * GetAudioClip builds root/type-folder/name, matches that against the snapshot ignoring the file
 * extension, loads the asset once, and caches it by type plus name. OnAudioInvalid lowers the
 * count and releases BGM and BSE clips when it reaches zero; UnLoadAllInvalid removes every cached
 * entry whose count is zero. SaveVolume writes the three volume levels to account system data and
 * saves them.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Save;
using Framework.Utils.SingletonTemplate;
using System.Threading.Tasks;
using UnityEngine;
using AudioType = Framework.Audio.AudioType;

namespace System.AudioHandler
{
    public class AudioSourceHandler : Framework.Audio.IAudioSourceHandler
    {
        /// <summary>
        /// The Dictionary indexer in AudioFullPath throws KeyNotFoundException for any audio type
        /// missing from this map.
        /// </summary>
        private static readonly Dictionary<AudioType, string> _AUDIO_PATH = new Dictionary<AudioType, string>()
        {
            { AudioType.BGM, "BGM" },
            { AudioType.BSE, "BSE" },
            { AudioType.SE, "SE" }
        };

        private readonly string _rootPath;

        /// <summary>
        /// Keyed by the enum name joined to the audio name. Example: SE with UI/Button/Btn_Click
        /// gives SEUI/Button/Btn_Click. A null value marks a BGM or BSE entry that has been
        /// released.
        /// </summary>
        private Dictionary<string, AudioAsset> _audioSource;

        /// <summary>
        /// Uses the same keys as _audioSource and counts non-null clips returned but not yet
        /// reported invalid.
        /// </summary>
        private Dictionary<string, int> _audioReferenceCount;

        /// <summary>
        /// Taken once at construction, so GetAudioPath never sees locations added later.
        /// </summary>
        private List<string> _audioPaths;

        public Dictionary<string, string> editorLog;

        public Dictionary<string, string> EditorLog()
        {
            return editorLog;
        }

        private string AudioFullPath(AudioType audioType, string audioName)
        {
            // Backslashes become forward slashes so that names written with either separator match
            // the stored locations.
            audioName = audioName.Replace("\\", "/");
            // Example: root Audio, type SE and name UI/Feed/Shank give Audio/SE/UI/Feed/Shank.
            return _rootPath + "/" + _AUDIO_PATH[audioType] + "/" + audioName;
        }

        public AudioSourceHandler(string rootPath)
        {
            _rootPath = rootPath;
            _audioReferenceCount = new Dictionary<string, int>();
            _audioSource = new Dictionary<string, AudioAsset>();
            _audioPaths = new List<string>(AssetManager.Instance.GetResourceLocation(_rootPath));
        }

        public Task<AudioClip> GetAudioClipAsync(AudioType audioType, string audioName)
        {
            return default;
        }

        public bool IsAsync()
        {
            return false;
        }

        public string GetAudioPath(string fullPath)
        {
            // The trailing dot makes the prefix end exactly at the extension. Btn_Click matches
            // Btn_Click.wav but not Btn_Click2.wav. The first match in snapshot order wins, and
            // null is returned when nothing matches.
            fullPath += ".";
            foreach (string path in _audioPaths)
            {
                if (path.IndexOf(fullPath, StringComparison.Ordinal) == 0)
                    return path;
            }

            return null;
        }

        public AudioClip GetAudioClip(AudioType audioType, string audioName)
        {
            string key = audioType + audioName;
            // Loads when the key is new or its slot was nulled by OnAudioInvalid; otherwise the
            // cached asset is reused.
            if (!_audioSource.ContainsKey(key) || _audioSource[key] == null)
            {
                var filePath = AudioFullPath(audioType, audioName);
                var assetPath = GetAudioPath(filePath);
                // An unknown name is not cached, so every later call repeats the search.
                if (assetPath == null)
                    return null;
                var assetRequest = AssetManager.Instance.LoadAssetRequest<AudioClip>(assetPath);
                
                _audioSource[key] = new AudioAsset(assetRequest, key);
                // The count restarts at zero on each load or reload.
                _audioReferenceCount[key] = 0;
            }

            var temp = _audioSource[key].Clip;
            // Only a non-null clip counts as a reference. An asset whose clip came back null stays
            // cached at zero and is not reloaded until UnLoadAllInvalid removes it.
            _audioReferenceCount[key] += temp != null ? 1 : 0;
            return temp;
        }

        /// <summary>
        /// Expected once per clip obtained; calls made when the count is already zero or the key is
        /// unknown change nothing.
        /// </summary>
        public void OnAudioInvalid(AudioType audioGroup, string audioName)
        {
            string key = audioGroup + audioName;
            if (_audioReferenceCount.ContainsKey(key) && _audioReferenceCount[key] >= 1)
            {
                _audioReferenceCount[key] -= 1;
                if (_audioReferenceCount[key] == 0)
                {
                    // SE clips stay cached at zero references for reuse. BGM and BSE are released
                    // at once, so the next GetAudioClip call reloads them.
                    if (audioGroup == AudioType.BGM || audioGroup == AudioType.BSE)
                    {
                        var asset = _audioSource[key];
                        // The key stays with a null value, so the counter entry remains paired
                        // until UnLoadAllInvalid removes both.
                        _audioSource[key] = null;
                        asset.KillAsset();
                    }
                }
            }
        }

        public void UnLoadAllInvalid()
        {
            // Copies the keys first because entries are removed during the loop.
            var allKeys = new List<string>(_audioSource.Keys);

            for (int i = allKeys.Count - 1; i >= 0; i--)
            {
                string audioK = allKeys[i];
                if (_audioReferenceCount[audioK] == 0)
                {
                    // The null-conditional call skips slots already released by OnAudioInvalid.
                    _audioSource[audioK]?.KillAsset();
                    _audioSource.Remove(audioK);
                    _audioReferenceCount.Remove(audioK);
                }
            }
        }

        public void RefreshLog()
        {
        }

        public void SaveVolume(float bgm, float bse, float se)
        {
            Account.Instance.AccountSystemData.BGMValue = bgm;
            Account.Instance.AccountSystemData.BSEValue = bse;
            Account.Instance.AccountSystemData.SEValue = se;
            Account.Instance.Save(SaveData.AccountSystemData);
        }
    }

    /// <summary>
    /// Wraps one asset handle and the clip taken from it. If the handle or its asset object is
    /// null, it logs an error and leaves the clip null.
    /// </summary>
    public class AudioAsset
    {
        private AudioClip _clip;

        private YooAsset.AssetHandle _assetRequest;

        private string _key;

        public AudioAsset(YooAsset.AssetHandle assetRequest, string key)
        {
            _assetRequest = assetRequest;
            _key = key;
            if (assetRequest == null || assetRequest.AssetObject == null)
            {
                Debug.LogError("Error Audio Path : " + key + " path: " + assetRequest?.GetAssetInfo().AssetPath);
                return;
            }

            // The as cast yields null without logging if the loaded object is not an AudioClip.
            _clip = assetRequest.AssetObject as AudioClip;
        }

        public void KillAsset()
        {
            _clip = null;
            _assetRequest.Release();
        }

        public string Key
        {
            get { return _key; }
        }

        public AudioClip Clip
        {
            get { return _clip; }
        }
    }
}
