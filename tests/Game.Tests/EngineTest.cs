using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using IcecreamView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of the tests that run game code: a fresh engine, a fresh save folder and the log lines.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly List<string> Logs = new List<string>();
        protected readonly string SaveFolder;

        protected EngineTest()
        {
            EngineLoop.Reset();
            ResetGame();
            SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
            Application.persistentDataPath = SaveFolder;
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string condition, string stackTrace, LogType type) => Logs.Add($"{type}: {condition}");

        /// <summary>Drops the game's singletons (the static _instance of MgrBase, MgrMonoBase, SingletonBase and the like) for a fresh game.</summary>
        protected static void ResetGame()
        {
            foreach (var type in typeof(Account).Assembly.GetTypes())
            {
                for (var t = type; t != null && !t.ContainsGenericParameters; t = t.BaseType)
                {
                    foreach (var name in new[] { "_instance", "_baseObject" })
                    {
                        var f = t.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                        if (f != null && !f.IsInitOnly && !f.FieldType.IsValueType) f.SetValue(null, null);
                    }
                }
            }
        }

        /// <summary>The boot scene's canvas and GameSetup; the login button pressed once it shows.</summary>
        protected static void StartGame()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasNode));
            canvas.transform.SetParent(new GameObject("CanvasGroup").transform);
            new GameObject("GameSetup").AddComponent<System.GameSetup>();
            var clock = Stopwatch.StartNew(); // a time server answers in real time
            while (GameObject.Find("LoginRoot") == null && clock.Elapsed.TotalSeconds < 10)
            {
                EngineLoop.Step();
                Thread.Sleep(1);
            }
            GameObject.Find("LoginRoot").GetComponent<Button>().OnPointerClick(null);
            Run(2);
        }

        /// <summary>Steps the player loop for the given seconds of game time.</summary>
        protected static void Run(float seconds) => EngineLoop.Run(seconds);

        public virtual void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            EngineLoop.Reset();
            Application.persistentDataPath = null;
            try
            {
                Directory.Delete(SaveFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
