/*
 * One playback of a clip on a pooled AudioSource. The constructor sets the clip and loop flag and
 * starts playing, and AudioManager calls Update each frame with the type's global volume.
 */
using UnityEngine;

namespace Framework.Audio
{
    /// <summary>
    /// 一次播放：音源、自身音量与淡入
    /// </summary>
    public class AudioTrack
    {
        private readonly AudioSource _source;
        private readonly float _volume;
        private readonly float _inTime;
        private float _time;

        internal AudioTrack(AudioType type, string name, AudioSource source, AudioClip clip, float volume, float inTime, bool loop)
        {
            Type = type;
            Name = name;
            _source = source;
            _volume = volume;
            _inTime = inTime;
            _source.clip = clip;
            _source.loop = loop;
            _source.Play();
        }

        internal AudioType Type { get; }

        internal string Name { get; }

        internal AudioSource Source => _source;

        public bool IsPlaying => _source.isPlaying;

        public void Stop()
        {
            _source.Stop();
        }

        /// <summary>
        /// 实际音量 = 自身音量 × 淡入进度 × 该类型的全局音量
        /// </summary>
        internal void Update(float deltaTime, float globalVolume)
        {
            _time += deltaTime;
            // For example, volume 0.8 with inTime 0.5, 0.25 seconds in and global volume 0.5,
            // gives 0.8 × 0.5 × 0.5 = 0.2. An inTime of 0 means full volume at once.
            float fade = _inTime > 0 ? Mathf.Clamp01(_time / _inTime) : 1f;
            _source.volume = _volume * fade * globalVolume;
        }
    }
}
