/*
 * Drives the game from text: Start resets the engine, registers the scenes (which rebuilds the
 * assets), loads one scene and runs a single frame. Boot and Preview add a short run of game time
 * after that. Execute turns one command into input or frames. Show and Layout only read scene
 * objects and entities back as text. Preview must set Scenes.PreviewLevel before Start, because
 * the preview scene is built from it and Layout reads it again afterwards.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TowerRunner;
using Unity.Entities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Screen = TowerRunner.Screen;

namespace Example
{
    /// <summary>
    /// The host's part: loads the scenes, runs frames and passes on what a player does. Reads the
    /// game's state only to show it.
    /// </summary>
    public static class Host
    {
        /// <summary>A fresh launch: the boot scene, which loads the game scene.</summary>
        public static void Boot()
        {
            Start(Scenes.Boot);
            // 3/60f is 0.05 seconds of game time, the same unit the wait command passes to Run.
            EngineHost.Run(3 / 60f);
        }

        /// <summary>The level preview for that level, and the flat layout it shows.</summary>
        public static string Preview(int level)
        {
            // Set before Start, since BuildPreview picks its level from this field when the scene
            // is built.
            Scenes.PreviewLevel = level;
            Start(Scenes.Preview);
            EngineHost.Run(2 / 60f);
            return Layout();
        }

        private static void Start(string scene)
        {
            // Register comes after Reset and creates a fresh Assets, so each start builds its
            // scene from new asset objects.
            EngineHost.Reset();
            Scenes.Register();
            SceneManager.LoadScene(scene);
            EngineHost.Frame();
        }

        /// <summary>tap | wait SECONDS | click NAME [INDEX] | pause | resume | show</summary>
        public static string Execute(string line)
        {
            // RemoveEmptyEntries turns a blank or all-space line into an empty array, so
            // FirstOrDefault gives null and the case null branch returns "".
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    return "";
                case "tap":
                    // One frame follows the tap so the systems run while it is down.
                    Input.Tap();
                    EngineHost.Frame();
                    return "";
                case "wait":
                    // Parsing uses the invariant culture, so "0.5" means half a second in any
                    // locale.
                    EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "";
                case "click":
                    // FindObjectsOfType returns only active objects, so buttons on hidden screens
                    // are not found. INDEX picks among buttons that share a name, such as "click
                    // SkinButton 2" for the third one found.
                    var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == words[1]).ToArray();
                    var index = words.Length > 2 ? int.Parse(words[2]) : 0;
                    if (index >= buttons.Length) return $"no active button {words[1]}\n";
                    buttons[index].onClick.Invoke();
                    EngineHost.Frame();
                    return "";
                case "pause":
                case "resume":
                    // One branch serves both commands; the flag is true only for "pause".
                    EngineHost.Pause(words[0] == "pause");
                    return "";
                case "show":
                    return Show();
                default:
                    return "commands: tap | wait SECONDS | click NAME [INDEX] | pause | resume | show\n";
            }
        }

        /// <summary>What a player would see, in text.</summary>
        public static string Show()
        {
            var text = new StringBuilder();
            var hud = StaticData.UI.GameHUD;
            text.AppendLine("screens: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Screen>().Select(s => s.name)));
            text.AppendLine($"level {hud.CurrentLevel.text}, progress {hud.Progress.value:0.00}, rubins {hud.RubinLabel.text}");
            foreach (var restart in UnityEngine.Object.FindObjectsOfType<RestartScreen>())
                text.AppendLine($"restart: {restart.LevelText.text}, {(restart.LikeUsRoot.activeSelf ? "rate us: Like" : "Share")}");
            foreach (var view in UnityEngine.Object.FindObjectsOfType<SkinView>())
                text.AppendLine($"skin: {view.SkinName.text.Replace("\n", " ")}{(view.SelectedMark.activeSelf ? " [selected]" : "")}");
            foreach (var popup in UnityEngine.Object.FindObjectsOfType<Popup>()) text.AppendLine("popup: " + popup.Label.text);
            // Scans every entity in the active world. Player entities print their tower
            // coordinates. An entity with SegmentBounds prints CurrentMin as the lava floor, the
            // value MoveBoundsSystem eases toward Min.
            var entities = World.Active.GetExistingManager<EntityManager>();
            var all = entities.GetAllEntities();
            for (var i = 0; i < all.Length; i++)
            {
                if (entities.HasComponent<Player>(all[i]))
                {
                    var at = entities.GetComponentData<TowerCoordinates>(all[i]);
                    text.AppendLine($"player: floor {at.Floor:0.00}, angle {at.Angle:0.00}");
                }

                if (entities.HasComponent<SegmentBounds>(all[i]))
                    text.AppendLine($"lava: floor {entities.GetComponentData<SegmentBounds>(all[i]).CurrentMin:0.00}");
            }

            return text.ToString();
        }

        /// <summary>The preview's DebugQuads as a grid: a row a floor, top floor first, each cell the
        /// quad's index or a dot.</summary>
        public static string Layout()
        {
            // Each quad is keyed by its position divided by DebugSize and rounded: y gives the
            // floor, x gives the side. For example, a quad at x = 3·DebugSize and y = 2·DebugSize
            // lands at (2, 3). ToDictionary rejects a repeated key, so each cell may hold at most
            // one quad.
            var quads = UnityEngine.Object.FindObjectsOfType<DebugQuad>()
                .ToDictionary(q => ((int)Math.Round(q.transform.position.y / TowerFactory.DebugSize), (int)Math.Round(q.transform.position.x / TowerFactory.DebugSize)), q => q.Index.text);
            var level = Scenes.Assets.Levels.Levels[Scenes.PreviewLevel];
            var text = new StringBuilder();
            // Floors run from Floors−1 down to 0, so the top floor prints first. Each of the
            // level's Sides cells is padded to five characters, and an empty cell prints ".".
            for (var floor = level.Floors - 1; floor >= 0; floor--)
                text.AppendLine(string.Join(" ", Enumerable.Range(0, level.Sides).Select(s => (quads.TryGetValue((floor, s), out var index) ? index : ".").PadLeft(5))));
            return text.ToString();
        }
    }
}
