/*
 * Drives the whole game end to end through Host. Each test seeds PlayerPrefs or an environment
 * variable, boots, and advances time or input with Do. It then checks entity components, HUD
 * widgets, ViewCache views and the text gathered in Output. Logged lines such as "[ads] ..." or
 * "[sound] ..." show that a service call or effect took place, so Contains and Count on that text
 * check effects. Values saved before Host.Boot are what the boot reads. Tests that boot twice
 * depend on saved values carrying over between boots.
 */
using System.IO;
using System.Linq;
using Example;
using TowerRunner;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test for each job of the game, started through the host example. Level 0 ("Start") puts
    /// a rubin and then a spike in the path of a player who does not tap; level 1 ("Easy") has no
    /// spikes.
    /// </summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void Boot_starts_the_singletons_and_loads_the_game_scene_once()
        {
            // Sound is switched off in the saved settings before the boot, so the check below can
            // see the SoundManager's AudioSource start disabled.
            PlayerPrefs.SetInt(SoundManager.SoundKey, 0);
            Host.Boot();
            Do("wait 0.5");

            // Every service must have logged its start-up line within the first half second; only
            // presence is checked, not order.
            foreach (var line in new[] { "[ads] initialised", "[ads] rewarded video loaded", "[ads] interstitial loaded", "[facebook] initialised", "[facebook] app activated", "[analytics] initialised" })
                Assert.Contains(line, Output.ToString());
            Assert.False(SoundManager.Instance.GetComponent<AudioSource>().enabled);
            // Exactly one Game object may exist after the boot, so the game scene must not have
            // been loaded twice.
            Assert.Single(Object.FindObjectsOfType<Game>());
            Assert.True(SceneManager.GetSceneByName(Scenes.Game).isLoaded);
        }

        [Fact]
        public void Level_start_builds_the_saved_level_wrapping_past_the_last()
        {
            // Saved index 4 shows as "5" on both HUD labels. The built level has 8 floors, the
            // height the level-1 tests below shift by. Its colour comes from ColorStates[1].
            PlayerPrefs.SetInt(Game.CurrentLevelKey, 4);
            Host.Boot();

            var hud = StaticData.UI.GameHUD;
            Assert.Equal("5", hud.CurrentLevel.text);
            Assert.Equal("5", hud.LevelNumber.text);
            Assert.Equal(8, Get<LevelData>(With<LevelData>().Single()).Floors);
            Assert.NotEmpty(With<SegmentType>());
            // Right after Host.Boot, with no wait, each segment entity must already carry a
            // ViewLink.
            Assert.All(With<SegmentType>(), segment => Assert.True(Entities.HasComponent<ViewLink>(segment)));
            // No skin is saved, so the default Runner skin is instantiated; Unity's Instantiate
            // adds the "(Clone)" suffix.
            Assert.Equal("Skin Runner(Clone)", ViewCache.CharacterView.SkinView.name);
            Assert.Single(With<CameraMarker>());
            Assert.Equal(Scenes.Assets.Levels.ColorStates[1].Colors[0].Color, hud.CurrentLevel.color);
            // The zone line mesh must have been generated with triangles, not left empty.
            Assert.NotEmpty(StaticData.Views.ZoneLine.sharedMesh.triangles);
            Assert.True(Shown("TapToStart"));
        }

        [Fact]
        public void Tap_starts_the_run_lifts_the_player_and_spins_its_view()
        {
            Host.Boot();
            Do("wait 0.1");
            // Before any tap the player already moves up at the description's VerticalSpeed.
            Assert.Equal(StaticData.Description.VerticalSpeed, Get<VerticalSpeed>(Player).Value);

            // The tap removes the FirstClick marker, hides TapToStart and plays TapSound. It sets
            // the vertical speed to 2.4 and the character view's rotation value to 10.
            Do("tap");
            Assert.False(Shown("TapToStart"));
            Assert.Empty(With<FirstClick>());
            Assert.Contains("[sound] TapSound", Output.ToString());
            Assert.Equal(2.4f, Get<VerticalSpeed>(Player).Value, 3);
            Assert.Equal(10, Get<PlayerRotation>(With<CharacterViewMarker>().Single()).Value);

            Do("wait 0.2");
            // After 0.2 s the speed has fallen by 1, from 2.4 to 1.4. Two unit vectors differ by
            // more than 1 in length only when they are more than 60 degrees apart, so the view has
            // spun past that angle.
            Assert.Equal(2.4f - 1, Get<VerticalSpeed>(Player).Value, 3);
            Assert.True((ViewCache.CharacterView.transform.rotation * Vector3.up - Vector3.up).magnitude > 1);
        }

        [Fact]
        public void Motion_moves_the_player_views_camera_lava_and_progress()
        {
            // Level 1 has no spikes, so after 2.5 s the player is still running and the world has
            // already shifted down once.
            PlayerPrefs.SetInt(Game.CurrentLevelKey, 1);
            Host.Boot();
            Do("wait 2.5");

            var at = Get<TowerCoordinates>(Player);
            Assert.InRange(at.Angle, -2.6f, -2.45f);
            var view = ViewCache.CharacterView.transform.position;
            Assert.True((view - (Vector3)Get<Position>(Player).Value).magnitude < 0.001f);
            // 1.1 is the world height of one floor, the same factor the lava and camera checks
            // below use. The view must sit on the player's Position and within 0.2 of the tower
            // point for its angle and floor.
            Assert.True((view - (Vector3)TowerFactory.GetPosition(at.Angle, at.Floor, 1.1f, 6)).magnitude < 0.2f);

            var bounds = Get<SegmentBounds>(With<SegmentBounds>().Single());
            Assert.True(bounds.CurrentMin > -8, "the lava climbs after the world shifted down by a level");
            // Lava y is CurrentMin times 1.1. The camera is centred within 0.05 on the middle of
            // the bounds; for example, bounds -2..4 put it at 1 * 1.1 = 1.1.
            Assert.Equal(bounds.CurrentMin * 1.1f, StaticData.Views.Lava.transform.position.y, 3);
            Assert.InRange(StaticData.Description.CameraPosition.position.y - (bounds.CurrentMin + bounds.CurrentMax) / 2 * 1.1f, -0.05f, 0.05f);
            Assert.InRange(StaticData.UI.GameHUD.Progress.value, 0.5f, 0.99f);

            var camera = With<CameraMarker>().Single();
            var floor = Get<TowerCoordinates>(camera).Floor;
            // Bounds are forced 4 to 6 floors above the camera. One CameraFollowSystem update must
            // then raise it by exactly deltaTime times CameraSpeed, not jump it to the middle at
            // floor + 5.
            Entities.SetComponentData(With<SegmentBounds>().Single(), new SegmentBounds { CurrentMin = floor + 4, CurrentMax = floor + 6 });
            Update<CameraFollowSystem>();
            Assert.Equal(floor + Time.deltaTime * StaticData.Description.CameraSpeed, Get<TowerCoordinates>(camera).Floor, 4);
        }

        [Fact]
        public void Rubin_touched_adds_PerRubin_to_the_saved_total()
        {
            Host.Boot();
            // In level 0 the rubin at floor 1, angle 0 is reached within 0.4 s. The touch adds 12
            // to the saved total, and the label shows the new amount.
            Do("wait 0.4");

            Assert.Equal(12, PlayerPrefs.GetInt(Game.RubinAmountKey));
            Assert.Contains("12", StaticData.UI.GameHUD.RubinLabel.text);
            foreach (var line in new[] { "[particle] RubinParticle plays", "[sound] RubinCollectSound", "[timeline] RubinPunch plays" })
                Assert.Contains(line, Output.ToString());
            // The touched rubin's segment must be gone from floor 1, angle 0.
            Assert.DoesNotContain(With<SegmentType>(), s => Get<TowerCoordinates>(s).Floor == 1 && Get<TowerCoordinates>(s).Angle == 0);
        }

        [Fact]
        public void Spike_touched_ends_the_run_with_the_lose_screen()
        {
            Host.Boot();
            // Without a tap the level-0 spike is hit by 1.2 s. Each death effect must be logged
            // exactly once, not once per frame of contact.
            Do("wait 1.2");

            Assert.True(Shown("LoseScreen"));
            Assert.True(Shown("ContinueScreen"));
            foreach (var line in new[] { "[analytics] Fail Level_0 InFire", "[sound] DeathSound", "[particle] DeathParticle plays", "[ads] banner shown" })
                Assert.Equal(1, Count(line));
            // Half a second later the world stays frozen: the player's floor is unchanged and
            // every entity with TowerCoordinates carries Locked. The continue timer image has
            // started to drain.
            var floor = Get<TowerCoordinates>(Player).Floor;
            Do("wait 0.5");
            Assert.Equal(floor, Get<TowerCoordinates>(Player).Floor);
            Assert.All(With<TowerCoordinates>(), e => Assert.True(Entities.HasComponent<Locked>(e)));
            Assert.True(StaticData.UI.LoseScreen.ContinueScreen.Image.fillAmount < 1);
        }

        [Fact]
        public void Continue_rewarded_revives_the_player_who_waits_for_a_tap()
        {
            Host.Boot();
            // Continue plays a rewarded video. Afterwards no entity is Locked, and FirstClick is
            // back, so the revived player waits for a tap. The FIRE segment on floor 3 is gone, so
            // the player does not die again on the spot.
            Do("wait 1.2", "click Continue", "wait 0.1");

            Assert.Contains("[ads] rewarded video shown", Output.ToString());
            Assert.False(Shown("LoseScreen"));
            Assert.Empty(With<Locked>());
            Assert.NotEmpty(With<FirstClick>());
            Assert.DoesNotContain(With<SegmentType>(), s => Get<SegmentType>(s).Type == SegmentType.FIRE && Get<TowerCoordinates>(s).Floor == 3);
            var floor = Get<TowerCoordinates>(Player).Floor;
            Do("tap", "wait 0.2");
            Assert.True(Get<TowerCoordinates>(Player).Floor > floor);

            // A second death comes 2.3 s later and a second continue must work as well. The reward
            // subscription has then fired twice, and no exception was logged.
            Do("wait 2.3", "click Continue", "wait 0.1");
            Assert.Empty(With<Locked>());
            Assert.Equal(2, Count("subscribe reward watched: True"));
            Assert.DoesNotContain("exception", Output.ToString());
        }

        [Fact]
        public void Restart_screen_shares_and_restarts_at_the_saved_level()
        {
            Host.Boot();
            // Skip turns the continue offer into the restart screen. For index 0 it shows the
            // one-based name "Level 1" and, at this level, the share root.
            Do("wait 1.2", "click Skip");
            var restart = (RestartScreen)StaticData.UI.LoseScreen.RestartScreen;
            Assert.True(Shown("RestartScreen"));
            Assert.Equal("Level 1", restart.LevelText.text);
            Assert.True(restart.ShareRoot.activeSelf);

            Do("click Share", "wait 0.2");
            Assert.Contains("[share] ", Output.ToString());
            // Share must leave share.png in Application.temporaryCachePath as well as log a share
            // line.
            Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "share.png")));

            // Restart starts again at the saved level: TapToStart returns, a single Game object
            // remains, and the player is not Locked.
            Do("click Restart", "wait 0.1");
            Assert.True(Shown("TapToStart"));
            Assert.False(Shown("LoseScreen"));
            Assert.Single(Object.FindObjectsOfType<Game>());
            Assert.False(Entities.HasComponent<Locked>(Player));
        }

        [Fact]
        public void Level_complete_rewards_saves_and_shows_the_next_level()
        {
            // Level 1 has 8 floors and no spikes, so it is passed by 2.8 s. The saved index
            // becomes 2, shown as "3". Analytics logs completion of Level_1 and the start of
            // Level_2. The number takes ColorStates[0], the colour that index 2 cycles back to.
            PlayerPrefs.SetInt(Game.CurrentLevelKey, 1);
            Host.Boot();
            Do("wait 2.8");

            Assert.Equal(2, StaticData.CurrentLevel);
            Assert.Equal("3", StaticData.UI.GameHUD.LevelNumber.text);
            // Rubins come 12 at a time; the reward of 20 leaves 8 over.
            Assert.Equal(8, StaticData.Rubins % 12);
            Assert.Contains("[analytics] Complete Level_1", Output.ToString());
            Assert.Contains("[analytics] Start Level_2", Output.ToString());
            Assert.Equal(Scenes.Assets.Levels.ColorStates[0].Colors[0].Color, StaticData.UI.GameHUD.LevelNumber.color);
        }

        [Fact]
        public void Skin_bought_for_rubins_is_selected_saved_and_read_back()
        {
            // With 50 rubins the Ruby skin priced 30 is affordable. The first No closes the popup
            // without buying, and the next click opens it again; Yes leaves 50 - 30 = 20.
            PlayerPrefs.SetInt(Game.RubinAmountKey, 50);
            Host.Boot();
            Do("click Skins");
            Assert.Contains("skin: Ruby (30 <sprite=0>)", Host.Show());
            Assert.Contains("skin: Runner [selected]", Host.Show());

            Do("click SkinButton 1", "click No", "click SkinButton 1");
            Assert.Contains("popup: Do you want to buy skin Ruby for 30", Host.Show());
            Do("click Yes");
            Assert.Equal(20, StaticData.Rubins);
            Assert.Contains("skin: Ruby [selected]", Host.Show());
            Assert.Equal("Skin Ruby(Clone)", ViewCache.CharacterView.SkinView.name);

            // A new boot reads the purchase and the selection back from saved data, so the Ruby
            // view is built without any click.
            Host.Boot();
            Assert.True(StaticData.SkinProgressData.IsBought("ruby"));
            Assert.Equal("Skin Ruby(Clone)", ViewCache.CharacterView.SkinView.name);
        }

        [Fact]
        public void Sound_button_turns_sound_off_for_good()
        {
            Host.Boot();
            // Once sound is off, a tap and 1.5 s of play add no "[sound]" lines. The setting also
            // survives a new boot until Sound is clicked again.
            Do("click Sound");
            Assert.False(SoundManager.Instance.IsOn);
            Assert.Equal("SoundOff", Object.FindObjectsOfType<SoundButton>().Single().Target.sprite.name);
            var sounds = Count("[sound]");
            Do("tap", "wait 1.5");
            Assert.Equal(sounds, Count("[sound]"));

            Host.Boot();
            Assert.False(SoundManager.Instance.IsOn);
            Do("click Sound");
            Assert.True(SoundManager.Instance.IsOn);
        }

        [Fact]
        public void Colours_paint_graphics_and_materials_from_the_level()
        {
            Host.Boot();
            // For level 0, colour entry 0 paints UI graphics. Entry 1 gives each material its
            // _Color from Color and its _EmissionColor from Color2.
            var colors = Scenes.Assets.Levels.Levels[0].ColorState.Colors;
            Assert.Equal(colors[0].Color, StaticData.UI.GameHUD.RubinLabel.color);
            var materials = Object.FindObjectsOfType<MaterialCollection>().Single().Materials;
            Assert.All(materials, m => Assert.Equal(colors[1].Color, m.GetColor("_Color")));
            Assert.All(materials, m => Assert.Equal(colors[1].Color2, m.GetColor("_EmissionColor")));
        }

        [Fact]
        public void Ads_reload_the_banner_five_seconds_after_a_failed_load()
        {
            // With ADS_NO_FILL set, the banner load fails at boot. The retry must not come by 4.8
            // s but must come by 5.1 s, which pins the delay at five seconds.
            System.Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
            Host.Boot();
            Assert.Equal(1, Count("[ads] banner failed to load"));
            Do("wait 4.8");
            Assert.Equal(1, Count("[ads] banner failed to load"));
            Do("wait 0.3");
            Assert.Equal(2, Count("[ads] banner failed to load"));
        }

        [Fact]
        public void Facebook_activates_the_app_again_on_resume()
        {
            Host.Boot();
            // Pausing alone adds no activation; only resuming logs the second one.
            Do("pause");
            Assert.Equal(1, Count("[facebook] app activated"));
            Do("resume");
            Assert.Equal(2, Count("[facebook] app activated"));
        }

        [Fact]
        public void Preview_lays_the_level_out_flat_with_figure_indices()
        {
            // Preview(0) prints level 0 as text rows of space-separated cells. Twelve rows have 8
            // cells, one row per floor, and reversing them puts floor 0 first. Cells hold figure
            // indices such as 1, 102 or 305.
            var rows = Host.Preview(0).Split('\n').Select(r => r.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)).ToArray();
            Assert.Equal(12, rows.Count(r => r.Length == 8));
            var floor = rows.Take(12).Reverse().ToArray();
            Assert.Equal("1", floor[0][7]);
            Assert.Equal("1", floor[0][0]);
            Assert.Equal("102", floor[1][0]);
            Assert.Equal("305", floor[3][7]);

            // Regenerate must rebuild the same layout, since the layout is seeded. It must leave
            // one DebugQuad per cell: 12 floors times 8 segments.
            var layout = Host.Layout();
            Object.FindObjectsOfType<Generator>().Single().Regenerate();
            Do("wait 0.05");
            Assert.Equal(layout, Host.Layout());
            Assert.Equal(12 * 8, Object.FindObjectsOfType<DebugQuad>().Length);
        }
    }
}
