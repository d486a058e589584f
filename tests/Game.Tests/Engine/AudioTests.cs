/*
 * Drives AudioManager, initialised per test with a handler over Assets/GameRes/Sound, and reads
 * back the AudioSource components it adds to itself. For sound effects it checks volume, source
 * reuse, the clip staying loaded and an unknown name. For music it checks the fade in, a timed
 * global fade that is not saved, a saved MusicValue, and a new clip after the track changes.
 */
using System.AudioHandler;
using Framework.Audio;
using UnityEngine;
using Xunit;
using AudioType = Framework.Audio.AudioType;

namespace Game.Tests.Engine
{
    public class AudioTests : EngineTest
    {
        public AudioTests() => AudioManager.Instance.Init(new AudioSourceHandler("Assets/GameRes/Sound"), 0.5f, 0.6f, 0.8f);

        private static AudioSource[] Sources => AudioManager.Instance.GetComponents<AudioSource>();

        [Fact]
        public void PlaySoundPlaysTheLoadedClipAtItsVolume_TheClipStaysLoaded()
        {
            Assert.NotNull(AudioManager.Instance.PlaySound("UI/PropTip", 0.5f));
            Assert.Equal("PropTip", Sources[0].clip.name);
            // The requested 0.5 comes out as 0.4, equal to 0.5 times the 0.8 passed to Init.
            Assert.Equal(0.4f, Sources[0].volume, 3);
            var clip = Sources[0].clip;
            Run(0.1f);
            AudioManager.Instance.PlaySound("UI/PropTip");
            Assert.Single(Sources); // the finished track's source is reused
            Assert.Same(clip, Sources[0].clip); // a sound effect stays loaded after it ends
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
            // The fade is linear: halfway through the 1 second, the volume is 0.25 of the target
            // 0.5.
            Assert.Equal(0.25f, bgm.volume, 2);
            Run(0.5f);
            Assert.Equal(0.5f, bgm.volume, 3);
            AudioManager.Instance.SetGlobalVolume(AudioType.BGM, 0.1f, 0.4f);
            Run(0.2f);
            // Fading from 0.5 to 0.1 over 0.4 seconds, 0.2 seconds in gives 0.3.
            Assert.Equal(0.3f, bgm.volume, 2);
            Run(0.2f);
            Assert.Equal(0.1f, bgm.volume, 3);
            // MusicValue is still 0.5, so the global fade changes the playing volume without
            // storing it.
            Assert.Equal(0.5f, AudioManager.Instance.MusicValue);
            AudioManager.Instance.MusicValue = 0.9f;
            Run(1 / 30f);
            Assert.Equal(0.9f, bgm.volume, 3);
            Assert.Equal(0.9f, Account.Instance.AccountSystemData.BGMValue); // saved through the handler
            var lobby = bgm.clip;
            AudioManager.Instance.PlayBGM("WorkBgm", 1f, 0f);
            Run(1 / 30f);
            AudioManager.Instance.PlayBGM("LobbyBgm", 1f, 0f);
            // The replayed track comes back on the first source.
            Assert.Equal("LobbyBgm", Sources[0].clip.name);
            Assert.NotSame(lobby, Sources[0].clip); // music is unloaded when its track ends
        }
    }
}
