/*
 * Exercises library components outside any game scene: a grid scroll view, shake and tilt
 * listeners, a two-sided card, an image cropper, a colour group, a material cache and two
 * book-page effects. The constructor writes three prefab descriptions as JSON under a temporary
 * Resources folder and points Application.dataPath there, so Resources.Load can build Card, Tilt
 * and Grid from them. Dispose clears the path again. Each test drives time with EngineLoop.Step or
 * Run and feeds device input by setting Input fields directly. It then checks transforms, active
 * flags, colours, material values and logged vibration calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Utils;
using Coffee.UIEffects;
using Coffee.UIExtensions;
using Framework.Utils.UITools.CommonScroll;
using Framework.Utils.UITools.CommonScroll.GridScrollView;
using Game.Component;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.LibraryCalls
{
    /// <summary>A grid cell that shows its text and reports its click.</summary>
    public class ProbeCell : ScrollCellLogic
    {
        public Text Label;
        public Button Button;

        /// <summary>
        /// The cell passes itself to the context's click action, so the grid's OnCellClicked
        /// handler receives this cell.
        /// </summary>
        public override void OnInit(IScrollContext context) => Button.onClick.AddListener(() => context.CellClickedAction(this));

        /// <summary>
        /// The item data is cast to string, so the grid must be fed strings.
        /// </summary>
        public override void OnUpdateData(object data, int index) => Label.text = (string)data;

        public override void OnRefresh(object data)
        {
        }
    }

    /// <summary>Library parts the game does not use: the grid view and the device components (shake and tilt listeners, two-sided card, image cropper, colour group, material cache, book page flips).</summary>
    public class LibraryCallTests : EngineTest
    {
        /// <summary>
        /// Values starting with '#' name objects inside this prefab by path. Entity holds the face
        /// and back, and Frame carries a MultiGraphicControl aimed at its own Image. Glow is an SR
        /// node shown from StartShow. Burst is an SSR-only node shown once the card is Opened,
        /// coloured from six QualityColors; for SSR the test expects the fourth of them.
        /// </summary>
        private const string Card = @"{""name"":""Card"",""components"":[{""type"":""Game.Component.CardEffectShower"",""fields"":{""_entity"":""#Entity"",
            ""_foreCard"":""#Entity/Fore"",""_breakCard"":""#Entity/Back"",""_effectNodes"":[""#Glow"",""#Burst""],""_openDelay"":0.2,""_openDuration"":0.5,
            ""_graphicControl"":""#Frame""}}],
          ""children"":[{""name"":""Entity"",""children"":[{""name"":""Fore"",""components"":[{""type"":""Game.Component.NoneCardShower""}]},
              {""name"":""Back"",""components"":[{""type"":""Game.Component.NoneCardShower""}]}]},
            {""name"":""Frame"",""components"":[{""type"":""UnityEngine.RectTransform""},{""type"":""UnityEngine.UI.Image""},
              {""type"":""System.Utils.MultiGraphicControl"",""fields"":{""_targets"":[{""_graphic"":""#Frame""}]}}]},
            {""name"":""Glow"",""components"":[{""type"":""Game.Component.CardEffectNode"",""fields"":{""Effect"":""#Glow/Fx"",""State"":""StartShow"",
              ""Quality"":""SR"",""IsCloseActive"":true}}],""children"":[{""name"":""Fx"",""active"":false,""components"":[{""type"":""UnityEngine.ParticleSystem""}]}]},
            {""name"":""Burst"",""components"":[{""type"":""Game.Component.CardEffectNode"",""fields"":{""HasUIParticle"":true,""UiEffect"":""#Burst/Fx"",
              ""State"":""Opened"",""Quality"":""SSR"",""IsSoleQuality"":true,""IsCloseActive"":true,""OverlyColor"":true,
              ""QualityColors"":[[1,1,1,1],[0,0,1,1],[1,0,1,1],[1,0.5,0,1],[1,1,0,1],[1,0,0,1]]}}],
              ""children"":[{""name"":""Fx"",""active"":false,""components"":[{""type"":""UnityEngine.RectTransform""},{""type"":""Coffee.UIExtensions.UIParticle""}],
                ""children"":[{""name"":""Ps"",""components"":[{""type"":""UnityEngine.ParticleSystem""}]}]}]}]}";

        /// <summary>
        /// The prefab is saved inactive, so a test can set the gravity reading before the
        /// controllers are enabled. Rotation follows gravity within ±10 at a factor of 20. Position
        /// follows within ±50 at a factor of 100, with a delay and the direction flipped.
        /// </summary>
        private const string Tilt = @"{""name"":""Tilt"",""active"":false,""components"":[
            {""type"":""Game.Component.GyroscopeEulerController"",""fields"":{""_minGravity"":[-10,-10,0],""_maxGravity"":[10,10,0],""_offset"":20}},
            {""type"":""Game.Component.GyroscopePositionController"",""fields"":{""_minGravity"":[-50,-50,0],""_maxGravity"":[50,50,0],""_gravityOffset"":100,
              ""_offset"":0.5,""_isDelay"":true,""_isFlip"":true}}]}";

        /// <summary>
        /// The grid has a 340 by 250 viewport and three 100 by 100 cells per row, 10 apart.
        /// </summary>
        private const string Grid = @"{""name"":""Grid"",""components"":[
            {""type"":""UnityEngine.RectTransform"",""fields"":{""sizeDelta"":[340,250]}},{""type"":""FancyScrollView.Scroller""},
            {""type"":""Framework.Utils.UITools.CommonScroll.GridScrollView.CommonGridView"",
             ""fields"":{""cellPrefab"":""#Cell"",""startAxisCellCount"":3,""startAxisSpacing"":10,""cellSize"":[100,100]}}],
          ""children"":[{""name"":""Cell"",""components"":[{""type"":""UnityEngine.RectTransform"",""fields"":{""sizeDelta"":[100,100]}},
            {""type"":""UnityEngine.UI.Text""},{""type"":""UnityEngine.UI.Button""},
            {""type"":""Game.Tests.LibraryCalls.ProbeCell"",""fields"":{""Label"":""#Cell"",""Button"":""#Cell""}},
            {""type"":""Framework.Utils.UITools.CommonScroll.GridScrollView.CommonGridCell"",""fields"":{""cellLogic"":""#Cell""}}]}]}";

        public LibraryCallTests()
        {
            var assets = Path.Combine(Path.GetTempPath(), "game-tests-library", "Assets");
            Directory.CreateDirectory(Path.Combine(assets, "Resources"));
            foreach (var (name, json) in new[] { ("Card", Card), ("Tilt", Tilt), ("Grid", Grid) })
                File.WriteAllText(Path.Combine(assets, "Resources", name + ".prefab"), json);
            // Resources.Load resolves prefabs under this folder until Dispose resets the path.
            Application.dataPath = assets;
        }

        public override void Dispose()
        {
            Application.dataPath = null;
            base.Dispose();
        }

        [Fact]
        public void GridView_LaysTheItemsOutInRowsAndColumns_HidesTheRestOfTheLastRow_AndRoutesACellClick()
        {
            var grid = Object.Instantiate(Resources.Load<CommonGridView>("Grid"));
            ScrollCellLogic clicked = null;
            // Init must run before the click handler is attached and the items are set.
            grid.Init();
            grid.OnCellClicked(cell => clicked = cell);
            // Seven items in rows of three make three rows, and the last row holds a single item.
            grid.UpdateScroll(new[] { "a", "b", "c", "d", "e", "f", "g" });

            var shown = grid.GetComponentsInChildren<ProbeCell>().OrderBy(c => c.Index).ToList();
            Assert.Equal(new[] { "a", "b", "c", "d", "e", "f", "g" }, shown.Select(c => c.Label.text));
            Assert.Equal(new[] { (0, 0), (0, 1), (0, 2), (1, 0), (1, 1), (1, 2), (2, 0) }, shown.Select(c => (c.CellRowIndex, c.CellColIndex)));
            // A 100-wide cell plus 10 of spacing gives 110 between column centres, around the
            // middle.
            Assert.Equal(new[] { -110f, 0f, 110f }, shown.Take(3).Select(c => c.transform.localPosition.x));
            // Only startAxisSpacing is set, so rows are exactly one cell height apart.
            Assert.Equal(100f, shown[0].transform.localPosition.y - shown[3].transform.localPosition.y, 3); // the next row one cell lower
            // The last row still holds three cells, and only the first is active.
            Assert.Equal(new[] { true, false, false }, shown[6].transform.parent.GetComponentsInChildren<ProbeCell>(true).Select(c => c.gameObject.activeSelf));

            shown[4].Button.OnPointerClick(null);
            // Item 4 sits in row 1, column 1 (4 / 3 and 4 % 3).
            Assert.Equal((4, 1, 1), (clicked.Index, clicked.CellRowIndex, clicked.CellColIndex));
            grid.UpdateSelection(4);
            // UpdateSelection(4) makes that item's cell the current selection.
            Assert.Same(shown[4], grid.GetCurSelectionCell()?.CellLogic);
        }

        /// <summary>Frames of x acceleration, e.g. "1 0*5 1" is a jolt, five still frames, a jolt.</summary>
        [Theory]
        [InlineData("1 0*5 1", 2, 2, 1)] // two jolts 0.2 s apart
        [InlineData("1 0*20 1", 2, 2, 0)] // 0.7 s apart: the count starts over
        [InlineData("1 0 1", 1, 1, 1)] // the second jolt within the 0.15 s cool-down
        [InlineData("0.5 1 0.4 0", 1, 0, 0)] // no rise of 0.75 within one frame
        public void AccelerationListener_CountsJoltsWithinHalfASecondOfEachOther(string frames, int needed, int jolts, int completes)
        {
            var listener = new GameObject("Shake").AddComponent<AccelerationListener>();
            listener.ActiveCount = needed;
            int seenJolts = 0, seenCompletes = 0;
            listener.SingleAcceleration += () => seenJolts++;
            listener.AccelerationComplete += () => seenCompletes++;
            // An "x*n" token expands to n frames with value x, and each frame is set and stepped
            // once.
            foreach (var frame in frames.Split(' ').SelectMany(f => f.Split('*') is var p && p.Length == 2 ? Enumerable.Repeat(p[0], int.Parse(p[1])) : new[] { f }))
            {
                // The invariant culture parses "0.5" the same way in any locale.
                Input.acceleration = new Vector3(float.Parse(frame, System.Globalization.CultureInfo.InvariantCulture), 0, 0);
                EngineLoop.Step();
            }

            Assert.Equal((jolts, completes), (seenJolts, seenCompletes));
            // Every jolt logs one short vibration call, so the log count must equal the jolt
            // count.
            Assert.Equal(jolts, Logs.Count(l => l.EndsWith("FVibratorTool.Vibration_OneShort(100, -1)")));
        }

        [Fact]
        public void GyroscopeControllers_FollowTheTiltFromWhereTheyStarted_ClampedAndSmoothed_WhileEnabled()
        {
            var tilt = Object.Instantiate(Resources.Load<GameObject>("Tilt"));
            tilt.transform.localPosition = new Vector3(5, 5, 0);
            // Gravity is set before activation so the controllers read their starting tilt from
            // it.
            Input.gyro.gravity = new Vector3(0, -1, 0);
            tilt.SetActive(true);
            // Enabling the controllers turns the gyroscope on, and disabling them at the end turns
            // it off.
            Assert.True(Input.gyro.enabled);

            Input.gyro.gravity = new Vector3(1, -0.9f, 0);
            Run(0.5f);
            Assert.Equal(new Vector3(5, 5, 0), tilt.transform.localPosition); // the position waits 0.75 s, then starts from this tilt
            Run(3);
            Assert.Equal(2f, tilt.transform.localEulerAngles.x, 2); // 0.1 x 20
            Assert.Equal(350f, tilt.transform.localEulerAngles.y, 2); // -(1 x 20) clamped to -10
            Assert.Equal(new Vector3(5, 5, 0), tilt.transform.localPosition);

            Input.gyro.gravity = new Vector3(1.2f, -1, 0);
            Run(3);
            // For y, gravity went from -0.9 to -1. That is -0.1 times 100, which flipped adds 10
            // to 5, giving 15.
            Assert.Equal(-15f, tilt.transform.localPosition.x, 2); // flipped: 5 - 0.2 x 100
            Assert.Equal(15f, tilt.transform.localPosition.y, 2);

            tilt.SetActive(false);
            Assert.False(Input.gyro.enabled);
        }

        [Theory]
        [InlineData(CardQuality.N, false, false)]
        [InlineData(CardQuality.SR, true, false)]
        [InlineData(CardQuality.SSR, true, true)]
        public void Card_FlipsToItsFaceAfterTheDelay_WithTheEffectsOfItsQuality_AndBackAtOnce(CardQuality quality, bool glow, bool burst)
        {
            var card = Object.Instantiate(Resources.Load<CardEffectShower>("Card"));
            GameObject Part(string path) => card.transform.Find(path).gameObject;
            var opened = 0;
            // One step after Init, the card rests on its back, with the face and the frame hidden.
            card.Init(quality, new GameObject("Camera").transform);
            EngineLoop.Step();
            Assert.Equal((false, true, false), (Part("Entity/Fore").activeSelf, Part("Entity/Back").activeSelf, Part("Frame").activeSelf));

            // With a 0.2 second delay and a 0.5 second turn, glow for SR and SSR starts at once
            // when the card is opened.
            card.ClickOpen(() => opened++);
            Assert.Equal((glow, glow), (Part("Glow/Fx").activeSelf, Part("Glow/Fx").GetComponent<ParticleSystem>().isPlaying));
            Run(0.3f); // a fifth into the turn
            Assert.Equal((false, true), (Part("Entity/Fore").activeSelf, Part("Entity/Back").activeSelf));
            Run(0.3f); // past the edge
            // By 0.6 seconds the turn is 0.4 in, so the face shows, but the callback has not fired
            // yet.
            Assert.Equal((true, false, 0), (Part("Entity/Fore").activeSelf, Part("Entity/Back").activeSelf, opened));
            // By 0.8 seconds the 0.7 second open is over. The callback has fired once, the frame
            // shows and the glow is off, and only SSR shows the burst.
            Run(0.2f);
            Assert.Equal((1, true, false, burst), (opened, Part("Frame").activeSelf, Part("Glow/Fx").activeSelf, Part("Burst/Fx").activeSelf));
            Assert.True(card.IsOpen);
            if (burst)
            {
                Assert.Equal(new Color(1, 0.5f, 0, 1), Part("Burst/Fx").GetComponent<UIParticle>().color);
                // The burst takes its colour from QualityColors, and the frame takes its colour
                // from the card code.
                Assert.Equal(new Color(1, 120 / 255f, 18 / 255f), Part("Frame").GetComponent<Image>().color);
            }

            // Closing takes effect on the next step, with no animation.
            card.ClickClose();
            EngineLoop.Step();
            Assert.Equal((false, true, false, false), (Part("Entity/Fore").activeSelf, Part("Entity/Back").activeSelf, Part("Frame").activeSelf, Part("Burst/Fx").activeSelf));
        }

        [Theory]
        [InlineData(200, 100, 4, 2, 0, 1)] // wider than the picture: full width, the middle rows
        [InlineData(100, 200, 2, 4, 1, 0)] // taller: full height, the middle columns
        [InlineData(0, 100, 0, 0, 0, 0)] // no size: nothing cropped
        [InlineData(17, 10, 4, 3, 0, 0)] // wider, its width rounding a hair past the picture's: full width, 3 rows
        [InlineData(10, 17, 3, 4, 0, 0)] // taller, its height rounding a hair past: full height, 3 columns
        public void ImageAdaptiveCropper_ShowsTheCentredPartOfThePictureWithTheFramesShape(int w, int h, int cropW, int cropH, int fromX, int fromY)
        {
            var picture = new Texture2D(4, 4);
            // Each pixel's colour encodes its x and y, so matching corner colours shows which part
            // of the picture was cut out.
            for (int y = 0; y < 4; y++)
            for (int x = 0; x < 4; x++)
                picture.SetPixel(x, y, new Color(x / 10f, y / 10f, 0));
            var go = new GameObject("Photo", typeof(RectTransform), typeof(Image));
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            var cropper = go.AddComponent<ImageAdaptiveCropper>();

            cropper.SetAdjustTexture(picture);

            // A zero crop width marks the case where the cropper must leave the sprite unset.
            if (cropW == 0)
            {
                Assert.Null(cropper.Image.sprite);
                return;
            }
            var crop = cropper.Image.sprite.texture;
            Assert.Equal((cropW, cropH), (crop.width, crop.height));
            Assert.Equal(picture.GetPixel(fromX, fromY), crop.GetPixel(0, 0));
            Assert.Equal(picture.GetPixel(fromX + cropW - 1, fromY + cropH - 1), crop.GetPixel(cropW - 1, cropH - 1));
        }

        [Fact]
        public void MaterialCache_SharesOneCopyAHash_UntilTheLastUnregister()
        {
            var baseMaterial = new Material(Shader.Find("UI/Default"));
            var hash = new Hash128 { u64_0 = 77 };
            int modified = 0;
            var first = MaterialCache.Register(baseMaterial, hash, (m, g) => modified++, null);
            var second = MaterialCache.Register(baseMaterial, hash, (m, g) => modified++, null);

            // A second registration under the same hash returns the first copy and does not run
            // the modify callback again.
            Assert.Same(first, second);
            Assert.NotSame(baseMaterial, first);
            Assert.Equal(1, modified);
            Assert.Null(MaterialCache.Register(baseMaterial, new Hash128(), (m, g) => modified++, null));
            // Each registration needs its own unregister. The copy survives the first one and is
            // destroyed after the second, which Unity's null comparison reports as null.
            MaterialCache.Unregister(hash);
            Assert.True(first != null);
            MaterialCache.Unregister(hash);
            Assert.True(first == null);
        }

        [Fact]
        public void MultiGraphicControl_ResetsTheDefaultColours_PastATargetWithNoGraphic()
        {
            var frame = new GameObject("Frame", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            frame.color = Color.green;
            var control = frame.gameObject.AddComponent<MultiGraphicControl>();
            // The first target has no graphic, and ResetDefaultColor must pass it and still
            // restore the frame's green.
            control._targets = new List<ColorTarget> { new ColorTarget(), new ColorTarget { _graphic = frame } };
            control.SetColor(Color.red);
            control.ResetDefaultColor();
            Assert.Equal(Color.green, frame.color);
        }

        /// <summary>A value the code set on a material (the stand-in keeps them by property id).</summary>
        private static object MaterialValue(Material material, string name) =>
            ((Dictionary<int, object>)typeof(Material).GetField("_values", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(material))[Shader.PropertyToID(name)];

        [Fact]
        public void BookFlip_PlayedToTheEnd_StaysOpenOnTheTargetPage()
        {
            var book = new GameObject("Book", typeof(RectTransform), typeof(Image)).AddComponent<BookFlipController>();
            book.targetPageTex = new Texture2D(1, 1);
            book.duration = 0.5f;
            // A 0.5 second flip run for 1 second has finished, so the flip amount must rest at 1
            // with the target texture underneath.
            book.PlayFlipAnimation();
            Run(1);
            var material = book.GetComponent<Image>().material;
            Assert.Equal((1f, (object)book.targetPageTex), ((float)MaterialValue(material, "_Amount"), MaterialValue(material, "_UnderTex")));
        }

        [Fact]
        public void BookTransition_TurnsEveryPageFully_AndTheBookStaysOpen()
        {
            var go = new GameObject("Transition", typeof(RectTransform));
            // The object stays inactive until the material, blank sprite and playOnStart are set,
            // so playback starts with them on activation.
            go.SetActive(false);
            var effect = go.AddComponent<BookTransitionEffect>();
            effect.flipMaterialSource = new Material(Shader.Find("UI/Default"));
            effect.blankPageSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            effect.playOnStart = true;
            go.SetActive(true);
            // Each turned page gets its own child image named FlipPage_ plus its index, and its
            // flip material holds the progress.
            float Progress(int page) => (float)MaterialValue(go.transform.Find($"FlipPage_{page}").GetComponent<Image>().material, "_Progress");

            Run(1.35f); // the pages are turned (1.84 at 1.5 a second), the tilt is still levelling
            Assert.Equal(1f, Progress(7), 4); // the last page lags 7 x 0.12
            Run(1);
            Assert.Equal(1f, Progress(7), 4); // idle: the turned pages stay turned
        }

        [Fact]
        public void Card_ClosedDuringTheOpenDelay_StaysClosed()
        {
            var card = Object.Instantiate(Resources.Load<CardEffectShower>("Card"));
            var opened = 0;
            card.Init(CardQuality.N, new GameObject("Camera").transform);
            // ClickClose lands inside the 0.2 second open delay. After a full second the card has
            // not opened and its callback never fired.
            card.ClickOpen(() => opened++);
            card.ClickClose();
            Run(1);
            Assert.Equal((0, false), (opened, card.IsOpen));
        }
    }
}
