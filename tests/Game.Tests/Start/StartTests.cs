/*
 * These tests run the game start the way the Player does, through StartGame and ResetGame, and
 * check the game state, the views, the gold and the offline time. ServeTime starts a local
 * HttpListener on a free loopback port that answers every request with the given millisecond time,
 * and maps the time API's host to it through GAME_HOST_MAP. Dispose closes that listener and
 * clears the map. A restart is EngineLoop.Reset, ResetGame, then StartGame, and the tests use it
 * to compare one session's stored time with the next session's. The save tests read the account's
 * JSON files in SaveFolder directly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.OfflineSystem;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Framework.UI;
using IcecreamView;
using Script.Core.Utils.Extend;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameManager = System.GameManager;

namespace Game.Tests.Start
{
    /// <summary>The start as the Player runs it: GameSetup, splash, login, home; the account's saves.</summary>
    public class StartTests : EngineTest
    {
        private HttpListener _timeServer;

        public override void Dispose()
        {
            _timeServer?.Close();
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", null);
            base.Dispose();
        }

        /// <summary>A local server answering the first time API with the given time (ms), reached through GAME_HOST_MAP.</summary>
        private void ServeTime(long time)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Port 0 lets the OS choose a free port. The probe is then released so HttpListener
            // can bind it.
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _timeServer = new HttpListener();
            _timeServer.Prefixes.Add($"http://127.0.0.1:{port}/");
            _timeServer.Start();
            Task.Run(async () =>
            {
                while (_timeServer.IsListening)
                {
                    var context = await _timeServer.GetContextAsync();
                    // Every path gets the same body, {"data":{"t":"..."}}, with the time written
                    // as a JSON string and not a number.
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes($"{{\"data\":{{\"t\":\"{time}\"}}}}"));
                    context.Response.Close();
                }
            });
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", $"api.m.taobao.com=127.0.0.1:{port}");
        }

        /// <summary>
        /// Looked up each time, so after a restart it reads the new account state.
        /// </summary>
        private static long Gold => Account.Instance.AccountGameData.GoldCurrency;

        [Fact]
        public void StartReachesHome_ARestartTwoHoursLaterKeepsTheGoldAndTipsTheOfflineTime()
        {
            StartGame();
            Assert.Equal(System.StateSystem.GameState.GameHome, StateSystem.GameStateManager.Instance.CurrentState);
            Assert.True(UIManager.Instance.IsOpenedView("HomePanel"));
            Assert.False(UIManager.Instance.IsOpenedView("OfflineTipPanel"));
            Assert.Null(GameObject.Find("BeginStaticPanel(Clone)"));
            // The stored gold and the Money text agree on a fresh start.
            Assert.Equal((1000, "1000"), (Gold, GameObject.Find("Money").GetComponent<TMP_Text>().text));
            Assert.Equal(1, Account.Instance.AccountGameData.PlayerNewsData.Length);
            Assert.True(GameObject.Find("IsReadNew").activeSelf);
            // no time server: the local clock, cut to the day
            Assert.Equal(DateTime.Today.ToTimeStamp13(), GameManager.Instance.CurrentTime);

            // 2 * 3600 * 1000 = 7,200,000 ms, so the server reports two hours after the stored
            // time node.
            long serverTime = OfflineMgr.Instance.CurTimeNode.timestamp.Read + 2 * 3600 * 1000;
            ServeTime(serverTime);
            // The engine loop and the game are reset before starting again, so the second start is
            // a new session over the same save folder.
            EngineLoop.Reset();
            ResetGame();
            StartGame();
            Assert.Equal(1000, Gold);
            Assert.Equal(serverTime, OfflineMgr.Instance.CurTimeNode.timestamp.Read);
            // The new node takes the served time, and the gap from the last session is read as
            // about 120 minutes, which opens the offline tip.
            Assert.InRange(OfflineMgr.Instance.OfflineTimeSpan.TotalMinutes, 119.5, 120);
            Assert.True(UIManager.Instance.IsOpenedView("OfflineTipPanel"));
        }

        [Fact]
        public void ASessionOnTheLocalClockAfterOneOnServerTime_IsNotOffByTheTimeZone()
        {
            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai"); // a device at UTC+8
            // TimeZoneInfo caches the local zone, so the cache is cleared after TZ changes and
            // cleared again after it is restored.
            TimeZoneInfo.ClearCachedData();
            try
            {
                // The first session runs on server time at the current UTC instant. The server is
                // then closed and the map cleared, so the second session falls back to the local
                // clock.
                ServeTime(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                StartGame();
                _timeServer.Close();
                Environment.SetEnvironmentVariable("GAME_HOST_MAP", null);
                EngineLoop.Reset();
                ResetGame();
                StartGame(); // no time server: the local clock
                // If one of the two times were read as local time and the other as UTC, the gap
                // would be about 8 hours at UTC+8.
                Assert.InRange(OfflineMgr.Instance.OfflineTimeSpan.TotalMinutes, -1, 1); // not 8 hours
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Theory]
        [InlineData("{broken")]
        [InlineData(null)]
        public void AMainSaveThatIsCorruptOrGoneLoadsTheBackup(string mainText)
        {
            Account.Instance.AccountGameData.AddCurrency(700, false);
            // After this reset the account's gold reads 700 from disk.
            ResetGame(); // the next load copies the good main save over the backup
            Assert.Equal(700, Gold);
            var main = Path.Combine(SaveFolder, $"AccountGameData_{Account.Instance.LocalId}.json");
            // The null case removes the main file. The other case leaves a file that is not valid
            // JSON.
            if (mainText == null) File.Delete(main);
            else File.WriteAllText(main, mainText);
            ResetGame();
            Assert.Equal(700, Gold);
            // After loading from the backup, the main file has been rewritten with the 700 value.
            Assert.Contains("\"_value\":700", File.ReadAllText(main));
        }

        [Fact]
        public void AutosaveWritesTheSystemDataAfter30SecondsOfGameTime()
        {
            var file = Path.Combine(SaveFolder, $"AccountSystemData_{Account.Instance.LocalId}.json");
            Account.Instance.AccountSystemData.BGMValue = 0.25f;
            GameManager.Instance.StartAutoSave();
            // Nothing is written at 29.9 s of game time, and the file has the new value by 30.1 s,
            // so the autosave comes due at 30 s.
            Run(29.9f);
            Assert.DoesNotContain("0.25", File.ReadAllText(file));
            Run(0.2f);
            Assert.Contains("\"BGMValue\":0.25", File.ReadAllText(file));
        }
    }
}
