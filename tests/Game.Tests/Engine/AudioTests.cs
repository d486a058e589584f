using System.Collections.Generic;
using Framework.Asset;
using Framework.Audio;
using UnityEngine;
using Xunit;
using AudioType = Framework.Audio.AudioType;

namespace Game.Tests.Engine
{
    public class AudioTests : EngineTest
    {
        /// <summary>Loads from the sound folder and records the calls (AudioSourceHandler needs the account, not yet built).</summary>
        private class Handler : IAudioSourceHandler
        {
            public readonly List<string> Calls = new List<string>();

            public AudioClip GetAudioClip(AudioType audioType, string audioName)
            {
                Calls.Add("get " + audioName);
                return AssetManager.Instance.LoadAsset<AudioClip>($"Sound/{audioType}/{audioName}");
            }

            public void OnAudioInvalid(AudioType audioGroup, string audioName) => Calls.Add("invalid " + audioName);

            public void SaveVolume(float bgm, float bse, float se) => Calls.Add(System.FormattableString.Invariant($"save {bgm} {bse} {se}"));
        }

        private readonly Handler _handler = new Handler();

        public AudioTests() => AudioManager.Instance.Init(_handler, 0.5f, 0.6f, 0.8f);

        private static AudioSource[] Sources => AudioManager.Instance.GetComponents<AudioSource>();

        [Fact]
        public void PlaySoundPlaysTheLoadedClipAtItsVolumeThenReleasesIt()
        {
            Assert.NotNull(AudioManager.Instance.PlaySound("UI/PropTip", 0.5f));
            Assert.Equal("PropTip", Sources[0].clip.name);
            Assert.Equal(0.4f, Sources[0].volume, 3);
            Run(0.1f);
            Assert.Equal(new[] { "get UI/PropTip", "invalid UI/PropTip" }, _handler.Calls);
            AudioManager.Instance.PlaySound("UI/Evolved");
            Assert.Single(Sources); // the finished track's source is reused
            Assert.Null(AudioManager.Instance.PlaySound("missing"));
            Assert.Contains(Logs, l => l.StartsWith("Warning: 音频不存在"));
        }

        [Fact]
        public void MusicFadesInAndGlobalVolumeFadesWithoutSaving()
        {
            AudioManager.Instance.PlayBGM("LobbyBgm", 1f, 1f);
            var bgm = Sources[0];
            Assert.Equal(0f, bgm.volume);
            Run(0.5f);
            Assert.Equal(0.25f, bgm.volume, 2);
            Run(0.5f);
            Assert.Equal(0.5f, bgm.volume, 3);
            AudioManager.Instance.SetGlobalVolume(AudioType.BGM, 0.1f, 0.4f);
            Run(0.2f);
            Assert.Equal(0.3f, bgm.volume, 2);
            Run(0.2f);
            Assert.Equal(0.1f, bgm.volume, 3);
            Assert.Equal(0.5f, AudioManager.Instance.MusicValue);
            AudioManager.Instance.MusicValue = 0.9f;
            Run(1 / 30f);
            Assert.Equal(0.9f, bgm.volume, 3);
            Assert.Equal("save 0.9 0.6 0.8", _handler.Calls[^1]);
            AudioManager.Instance.PlayBGM("WorkBgm", 1f, 0f);
            Run(1 / 30f);
            Assert.Contains("invalid LobbyBgm", _handler.Calls);
        }
    }
}
