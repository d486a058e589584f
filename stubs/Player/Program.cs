// Stand-in for the Unity player: builds the boot scene's objects, steps the player loop and takes typed commands (DESIGN §2).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Framework.UI;
using Framework.Utils;
using IcecreamView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public static int Main()
        {
            Application.logMessageReceived += (text, stack, type) =>
                Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}" + (type == LogType.Exception ? "\n" + stack : ""));
            Console.WriteLine($"assets: {Application.dataPath}  save: {Application.persistentDataPath}");
            EngineLoop.OnLoop(BuildBootScene);
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    EngineLoop.OnLoop(() => Command(parts, line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e);
                }
            }
            if (!EngineLoop.QuitRequested) EngineLoop.OnLoop(Application.Quit);
            return 0;
        }

        private static void Command(string[] parts, string line)
        {
            switch (parts[0])
            {
                case "wait":
                    EngineLoop.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "click":
                    Click(parts.Length > 1 ? line.Trim().Substring(6).Trim() : "");
                    break;
                case "set":
                    Set(parts[1], float.Parse(parts[2], CultureInfo.InvariantCulture));
                    break;
                case "open":
                    UIManager.Instance.OpenView(parts[1]);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("error: unknown command " + parts[0]);
                    break;
            }
        }

        /// <summary>The objects of the boot scene that the code finds by name or type.</summary>
        private static void BuildBootScene()
        {
            var canvasGroup = new GameObject("CanvasGroup", typeof(RectTransform));
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasNode));
            canvas.transform.SetParent(canvasGroup.transform, false);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);

            var cameraGroup = new GameObject("CameraGroup");
            var cameras = new List<CameraNode>();
            foreach (var type in new[] { Framework.Utils.CameraType.UI, Framework.Utils.CameraType.Main })
            {
                var cam = new GameObject(type + "Camera", typeof(Camera));
                cam.transform.SetParent(cameraGroup.transform, false);
                cameras.Add(new CameraNode { Type = type, Camera = cam.GetComponent<Camera>() });
            }
            // the scene's serialized list, as the engine fills it before Awake
            cameraGroup.SetActive(false);
            var group = cameraGroup.AddComponent<CameraGroup>();
            typeof(CameraGroup).GetField("Cameras", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(group, cameras);
            cameraGroup.SetActive(true);
            canvas.GetComponent<Canvas>().worldCamera = cameras[0].Camera;

            new GameObject("GameSetup").AddComponent<System.GameSetup>();
        }

        private static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        private static IEnumerable<GameObject> UiRoots() => UnityEngine.SceneManagement.SceneManager.GetActiveScene()
            .GetRootGameObjects().Where(g => g.activeInHierarchy && g.GetComponentInChildren<Canvas>() != null);

        private static void Show()
        {
            foreach (var root in UiRoots()) Print(root.transform, 0);
            var views = UiRoots().SelectMany(r => r.GetComponentsInChildren<IC_AbstractView>()).Select(v => v.name);
            Console.WriteLine("open views: " + string.Join(", ", views));
        }

        private static void Print(Transform t, int depth)
        {
            if (!t.gameObject.activeSelf) return;
            var info = new List<string>();
            foreach (var c in t.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text text: info.Add($"text \"{text.text}\""); break;
                    case TMP_Text tmp: info.Add($"text \"{tmp.text}\""); break;
                    case Button b: info.Add(b.IsInteractable() ? "button" : "button (not interactable)"); break;
                    case Slider s: info.Add($"slider {s.value.ToString(CultureInfo.InvariantCulture)}"); break;
                    case Image img when img.sprite != null: info.Add($"image {img.sprite.name}"); break;
                }
            }
            Console.WriteLine(new string(' ', depth * 2) + t.name + (info.Count > 0 ? "  [" + string.Join("; ", info) + "]" : ""));
            foreach (Transform child in t) Print(child, depth + 1);
        }

        /// <summary>NAME, or NAME[i] for the i-th (from 0) of several matches, e.g. a list's cells.</summary>
        private static T Find<T>(string name) where T : Component
        {
            var index = System.Text.RegularExpressions.Regex.Match(name, @"^(.*)\[(\d+)\]$");
            if (index.Success) name = index.Groups[1].Value;
            var found = UnityEngine.Object.FindObjectsOfType<T>()
                .Where(c => c.name == name || PathOf(c.transform).EndsWith("/" + name) || PathOf(c.transform) == name).ToList();
            if (index.Success && int.Parse(index.Groups[2].Value) < found.Count) return found[int.Parse(index.Groups[2].Value)];
            if (found.Count == 1) return found[0];
            Console.WriteLine(found.Count == 0
                ? $"error: no active {typeof(T).Name} named {name}"
                : $"error: {found.Count} {typeof(T).Name}s match {name}: " + string.Join(", ", found.Select(c => PathOf(c.transform))));
            return null;
        }

        /// <summary>A tap: the mouse goes down over the button (seen by the next frame), then the button takes the click.</summary>
        private static void Click(string name)
        {
            var button = Find<Button>(name);
            if (button == null) return;
            Input.mousePosition = RectTransformUtility.WorldToScreenPoint(button.GetComponentInParent<Canvas>()?.worldCamera, button.transform.position);
            Input.PressMouseButton(0);
            // The button's click handler is called directly with no event data. In Unity the event
            // system raycasts the pointer to find the target, but nothing here checks whether
            // another graphic covers the button.
            button.OnPointerClick(null);
        }

        private static void Set(string name, float value)
        {
            var slider = Find<Slider>(name);
            if (slider != null) slider.value = value;
        }
    }
}
