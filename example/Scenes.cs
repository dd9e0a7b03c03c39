/*
 * Builds the boot, game and preview scenes from code. Register creates a new Assets and pairs each
 * scene name with its builder. The boot scene adds the service objects and a LoadScene aimed at
 * the game scene. The game scene creates prefabs under an inactive holder, then UI screens,
 * particles and colour painters, and hands them all to the Game component. The preview scene sets
 * up a Generator for the level at PreviewLevel. Make, Add, Button and Painter are the shared
 * helpers every builder uses.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using TowerRunner;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Screen = TowerRunner.Screen;

namespace Example
{
    /// <summary>
    /// The game's scenes, built in code as the engine would load them: the boot scene with the
    /// singletons, the game scene and the level preview. Prefabs sit under an inactive holder, so
    /// only their clones come alive.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// These names are used by Host, by Register and by the boot scene's LoadScene.
        /// </summary>
        public const string Boot = "Boot";
        public const string Game = "Game";
        public const string Preview = "Preview";

        /// <summary>
        /// Replaced on each Register; the builders read the current value when a scene is built.
        /// </summary>
        public static Assets Assets;
        /// <summary>
        /// An index into Assets.Levels.Levels, read by BuildPreview and again by Host.Layout.
        /// </summary>
        public static int PreviewLevel;

        public static void Register()
        {
            Assets = new Assets();
            SceneManager.Register(Boot, BuildBoot);
            SceneManager.Register(Game, BuildGame);
            SceneManager.Register(Preview, BuildPreview);
        }

        private static void BuildBoot()
        {
            Add<AdManager>("AdManager");
            var sound = Make("SoundManager");
            var manager = sound.AddComponent<SoundManager>();
            // SoundManager keeps its audio source and clips in private serialized fields, so Set
            // assigns them by reflection. Each string must match a field name exactly, and each
            // clip is named after the field it fills.
            Set(manager, "AudioSource", sound.AddComponent<AudioSource>());
            foreach (var clip in new[] { "DeathSound", "TapSound", "RubinCollectSound", "SkinInstallSound", "ErrorSound" })
                Set(manager, clip, new AudioClip { name = clip });
            Add<FacebookAdapter>("FacebookAdapter");
            Add<GameAnalyticsInit>("GameAnalytics");
            // Pointing LoadScene at Game is how the boot scene leads into the game scene.
            Add<LoadScene>("LoadScene").SceneName = Game;
        }

        private static void BuildGame()
        {
            var game = Add<TowerRunner.Game>("Game");
            // Inactive holder: everything parented under it is inactive in the hierarchy, so the
            // prefab templates never run themselves.
            var prefabs = Make("Prefabs", null, false).transform;
            var camera = Add<Camera>("Main Camera");

            var character = Make("Character", prefabs);
            character.AddComponent<CharacterView>().TrailRenderer = character.AddComponent<TrailRenderer>();
            // Assigns a prefab onto the shared skin assets, which a later Register replaces with
            // fresh ones.
            foreach (var skin in Assets.Characters.Skins) skin.Prefab = Make("Skin " + skin.Name, prefabs);
            var rubin = Make("Rubin", prefabs);
            rubin.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 90, 0);
            var animatedSpike = Make("AnimatedSpike", prefabs);
            var spikeView = animatedSpike.AddComponent<SpikeView>();
            // SpikeRoot is a child of the animated spike, and MaxSpikePosition is set as half a
            // unit up.
            spikeView.SpikeRoot = Make("SpikeRoot", animatedSpike.transform).transform;
            spikeView.MaxSpikePosition = new Vector3(0, 0.5f, 0);
            var views = new Views
            {
                CharacterPrefab = character,
                ZoneLine = Add<MeshFilter>("ZoneLine"),
                Lava = Make("Lava"),
                ViewInstances = new[] { null, Make("Spike", prefabs), rubin, animatedSpike }
                    .Select(prefab => new Views.ViewInstance { Prefab = prefab }).ToArray(),
                DebugQuad = DebugQuadPrefab(prefabs)
            };

            var ui = Add<UI>("UI");
            // A chained assignment stores the HUD on the UI and in a local.
            var hud = ui.GameHUD = Add<GameHUD>("HUD", ui.transform);
            hud.Progress = Add<Slider>("Progress", hud.transform);
            hud.CurrentLevel = Add<TextMeshProUGUI>("CurrentLevel", hud.transform);
            hud.LevelNumber = Add<TextMeshProUGUI>("LevelNumber", hud.transform);
            hud.ShowLevelNumber = Add<PlayableDirector>("ShowLevelNumber", hud.transform);
            hud.RubinPunchDirector = Add<PlayableDirector>("RubinPunch", hud.transform);
            hud.RubinLabel = Add<TextMeshProUGUI>("Rubins", hud.transform);
            // The RubinLabel component sits on the label's own object and is pointed back at that
            // label.
            hud.RubinLabel.gameObject.AddComponent<RubinLabel>().Label = hud.RubinLabel;

            ui.SkinScreen = SkinScreen(ui.transform, prefabs);
            ui.TapToStartScreen = Add<Screen>("TapToStart", ui.transform);
            // The lambda reads ui.SkinScreen at click time, not when the button is made.
            Button("Skins", ui.TapToStartScreen.transform, () => ui.SkinScreen.Show());
            ui.LoseScreen = LoseScreen(ui.transform);

            var soundButton = Add<SoundButton>("SoundButton", ui.transform);
            soundButton.On = new Sprite { name = "SoundOn" };
            soundButton.Off = new Sprite { name = "SoundOff" };
            soundButton.Target = Add<Image>("SoundIcon", soundButton.transform);
            soundButton.Button = Button("Sound", soundButton.transform);

            var pool = Add<ParticlePool>("ParticlePool");
            // The death particle starts inactive and set to loop, with CFX_AutoStopLoopedEffect on
            // the same object.
            pool.DeathParticle = Add<ParticleSystem>("DeathParticle", pool.transform, false);
            pool.DeathParticle.loop = true;
            pool.DeathParticle.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
            // A fixed pool of three inactive rubin particles, each built by RubinParticle.
            pool.RubinParticleObjectPool = new TrivialObjectPool
            {
                Pooled = Enumerable.Range(0, 3).Select(_ => RubinParticle(pool.transform)).ToArray()
            };

            var painter = Make("ColorPainter");
            // One painter object carries two collections: the HUD texts and the tower and lava
            // materials, coloured through the shader properties _Color and _EmissionColor.
            var text = painter.AddComponent<GraphicsColorCollection>();
            text.Graphics = new Graphic[] { hud.CurrentLevel, hud.LevelNumber, hud.RubinLabel };
            var materials = painter.AddComponent<MaterialCollection>();
            materials.ColorId = "_Color";
            materials.Color2Id = "_EmissionColor";
            materials.Materials = new[] { new Material { name = "Tower" }, new Material { name = "Lava" } };

            // TapSystem multiplies VerticalSpeedBoost by this curve at the player's current
            // vertical speed: at −5 the boost is doubled, at 5 it is used as is.
            game.CurrentLogic = new Logic { TapCurve = new AnimationCurve(new Keyframe(-5, 2), new Keyframe(5, 1)) };
            game.CurrentViews = views;
            // SyncPositionsSystem moves this camera transform to the camera entity every frame.
            game.CurrentDescription = new Description { CameraPosition = camera.transform };
            game.CurrentParticlePool = pool;
            game.CurrentUI = ui;
            game.Levels = Assets.Levels;
            // Colour pair 0 paints the HUD texts and pair 1 the materials, matching the pair ids
            // in Assets.Colors.
            game.ColorPainter = Painter(painter, (0, text), (1, materials));
            game.CharacterCollection = Assets.Characters;
        }

        private static void BuildPreview()
        {
            var generator = Add<Generator>("Generator");
            generator.Level = Assets.Levels.Levels[PreviewLevel];
            generator.ColumnCollectionAsset = Assets.Columns;
            generator.CurrentLogic = new Logic();
            // The preview makes its own inactive holder for the DebugQuad template; Host.Layout
            // reads the quads placed from it.
            generator.CurrentViews = new Views { DebugQuad = DebugQuadPrefab(Make("Prefabs", null, false).transform) };
            generator.CurrentDescription = new Description();
            generator.Camera = Add<Camera>("Main Camera");
            generator.ElementsRoot = Make("Elements").transform;
            generator.UniqueElementsRoot = Make("UniqueElements").transform;
            generator.RequiredElementsRoot = Make("RequiredElements").transform;
        }

        private static LoseScreen LoseScreen(Transform parent)
        {
            // The lose screen and both of its sub-screens start inactive.
            var lose = Add<LoseScreen>("LoseScreen", parent, false);
            var offer = lose.ContinueScreen = Add<ContinueScreen>("ContinueScreen", lose.transform, false);
            offer.Image = Add<Image>("Countdown", offer.transform);
            offer.ContinueButton = Button("Continue", offer.transform);
            offer.SkipButton = Button("Skip", offer.transform);

            var restart = Add<RestartScreen>("RestartScreen", lose.transform, false);
            lose.RestartScreen = restart;
            restart.LevelText = Add<TextMeshProUGUI>("LevelText", restart.transform);
            restart.ShareRoot = Make("ShareRoot", restart.transform);
            // Share and Like each sit under their own root; Host.Show reports whether LikeUsRoot
            // is active.
            Button("Share", restart.ShareRoot.transform, restart.OnShareClick);
            restart.LikeUsRoot = Make("LikeRoot", restart.transform);
            Button("Like", restart.LikeUsRoot.transform, restart.OnLikeClick);
            // Stored on LoseScreen even though the button sits under RestartScreen.
            lose.Restart = Button("Restart", restart.transform);
            return lose;
        }

        private static SkinScreen SkinScreen(Transform parent, Transform prefabs)
        {
            // The skin screen and its popup start inactive.
            var screen = Add<SkinScreen>("SkinScreen", parent, false);
            screen.Preview = Add<Image>("Preview", screen.transform);
            screen.Root = Make("SkinList", screen.transform).transform;
            screen.BackButton = Button("Back", screen.transform);
            var popup = screen.Popup = Add<Popup>("Popup", screen.transform, false);
            popup.Label = Add<TextMeshProUGUI>("Question", popup.transform);
            popup.Yes = Button("Yes", popup.transform);
            popup.No = Button("No", popup.transform);
            var random = Add<RandomSkinButton>("RandomSkin", screen.transform);
            random.Label = Add<TextMeshProUGUI>("RandomLabel", random.transform);
            random.Button = Button("Random", random.transform);

            // The SkinView template lives under the prefab holder. Its button is named SkinButton,
            // the name Host's click command looks for.
            var view = screen.Prefab = Add<SkinView>("SkinView", prefabs);
            view.Preview = Add<Image>("SkinPreview", view.transform);
            view.SelectedMark = Make("Selected", view.transform);
            view.Locked = Make("Locked", view.transform);
            view.BackImage = Add<Image>("Back", view.transform);
            view.SkinName = Add<TextMeshProUGUI>("SkinName", view.transform);
            view.Button = Button("SkinButton", view.transform);
            var text = view.gameObject.AddComponent<GraphicsColorCollection>();
            text.Graphics = new Graphic[] { view.SkinName };
            // Each view paints its name text from colour pair 0.
            view.ColorPainter = Painter(view.gameObject, (0, text));
            return screen;
        }

        private static GameObject RubinParticle(Transform parent)
        {
            // Each rubin particle starts inactive and is marked for the pool. Its
            // CFX_AutoDestructShuriken is pointed at the same ParticleSystem with OnlyDeactivate
            // set.
            var particle = Add<ParticleSystem>("RubinParticle", parent, false);
            particle.gameObject.AddComponent<CollectRubinParticle>().ParticleSystem = particle;
            particle.gameObject.AddComponent<PoolObject>();
            var destruct = particle.gameObject.AddComponent<CFX_AutoDestructShuriken>();
            destruct.OnlyDeactivate = true;
            destruct.ps = particle;
            return particle.gameObject;
        }

        private static DebugQuad DebugQuadPrefab(Transform prefabs)
        {
            // Host.Layout reads the Index text on each placed quad.
            var quad = Add<DebugQuad>("DebugQuad", prefabs);
            quad.MeshRenderer = quad.gameObject.AddComponent<MeshRenderer>();
            quad.Index = Add<TextMeshPro>("Index", quad.transform);
            return quad;
        }

        private static ColorPainter Painter(GameObject target, params (int id, ColorCollection collection)[] pairs)
        {
            // Each pair gets an array holding one collection, keyed by the colour pair id.
            var painter = target.AddComponent<ColorPainter>();
            painter.Pairs = Array.ConvertAll(pairs, p => new ColorPainter.Pair { Id = p.id, ColorCollection = new[] { p.collection } });
            return painter;
        }

        private static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            // SetParent with false keeps the local transform, and a null parent leaves the object
            // at the scene root. Activation happens after parenting.
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        private static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
            Make(name, parent, active).AddComponent<T>();

        private static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var button = Add<Button>(name, parent);
            // The listener is optional; a button made without one only gets a handler where its
            // owner adds one.
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>What the inspector sets on a private [SerializeField].</summary>
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
