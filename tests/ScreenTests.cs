/*
 * Checks the rules of skins, screens and ads in two ways. Some tests call StaticData,
 * SkinProgressData and screen objects directly on fresh Assets, without booting. Others drive a
 * booted game with Do. The direct calls react to PlayerPrefs changed between two calls, so a test
 * can change the saved level and see the result change at once.
 */
using System;
using System.Linq;
using Example;
using TowerRunner;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules behind the skins, the lose and restart screens and the interstitial.</summary>
    public class ScreenTests : GameTest
    {
        [Fact]
        public void Level_skins_unlock_by_the_level_reached_and_colours_cycle_by_level()
        {
            // Skins[2] is a level skin: it counts as bought once the saved level index reaches 2,
            // but not at 1.
            var assets = new Assets();
            var gold = assets.Characters.Skins[2];
            PlayerPrefs.SetInt(Game.CurrentLevelKey, 1);
            Assert.False(StaticData.IsSkinBought(gold));
            PlayerPrefs.SetInt(Game.CurrentLevelKey, 2);
            Assert.True(StaticData.IsSkinBought(gold));

            // Level 0 keeps its own colour state, level 1 takes ColorStates[1], and level 2 cycles
            // back to ColorStates[0].
            StaticData.Levels = assets.Levels;
            var levels = assets.Levels.Levels;
            Assert.Same(levels[0].ColorState, StaticData.GetColor(levels[0]));
            Assert.Same(assets.Levels.ColorStates[1], StaticData.GetColor(levels[1]));
            Assert.Same(assets.Levels.ColorStates[0], StaticData.GetColor(levels[2]));
        }

        [Fact]
        public void Skin_progress_counts_ads_saves_purchases_and_runs_out_of_random_skins()
        {
            // Skins[3] starts needing 2 ads and is not bought. Once each skin is bought,
            // GiveRandomSkin has none left and returns null. LoadStatus replaces SkinProgressData
            // with a new object that reports all bought, so Buy also saved each purchase.
            var skins = (StaticData.CharacterCollection = new Assets().Characters).Skins;
            var data = StaticData.SkinProgressData = new SkinProgressData();
            Assert.Equal(2, data.GetStatus(skins[3]).Amount);
            Assert.False(data.IsBought(skins[3].Id));
            Assert.NotNull(data.GiveRandomSkin());

            foreach (var skin in skins) data.Buy(skin);
            Assert.True(data.GetStatus(skins[3]).Bought);
            Assert.Null(data.GiveRandomSkin());
            StaticData.CharacterCollection.LoadStatus();
            Assert.NotSame(data, StaticData.SkinProgressData);
            Assert.True(StaticData.SkinProgressData.AllBought);
        }

        [Fact]
        public void Buying_for_rubins_needs_enough_of_them_and_a_yes()
        {
            // 29 rubins are one short of Ruby's price of 30, so the click opens no popup. With 30
            // the popup opens, but No closes it and keeps both the rubins and the skin unbought.
            PlayerPrefs.SetInt(Game.RubinAmountKey, 29);
            Host.Boot();
            Do("click Skins", "click SkinButton 1");
            Assert.False(Shown("Popup"));

            StaticData.Rubins = 30;
            Do("click SkinButton 1", "click No");
            Assert.False(Shown("Popup"));
            Assert.Equal(30, StaticData.Rubins);
            Assert.False(StaticData.SkinProgressData.IsBought("ruby"));
        }

        [Fact]
        public void Ad_skins_unlock_after_their_count_of_ads_and_level_skins_are_refused()
        {
            Host.Boot();
            // Neon is unlocked by ads: the first click leaves 1 more to watch. A second click in
            // the same visit plays ErrorSound instead. After leaving and reopening the skins
            // screen, the next click completes the count and Neon is bought.
            Do("click Skins", "click SkinButton 3", "wait 0.05");
            Assert.Contains("skin: Neon (Watch ads 1 more times)", Host.Show());

            Do("click SkinButton 3", "wait 0.05");
            Assert.Equal(1, Count("[sound] ErrorSound"));
            Do("click Back", "click Skins", "wait 0.05", "click SkinButton 3", "wait 0.05");
            Assert.True(StaticData.SkinProgressData.IsBought("neon"));

            // Skins[2] unlocks only by level, so clicking it at level 0 plays ErrorSound and buys
            // nothing.
            Do("click SkinButton 2");
            Assert.Equal(2, Count("[sound] ErrorSound"));
            Assert.False(StaticData.IsSkinBought(Scenes.Assets.Characters.Skins[2]));
        }

        [Fact]
        public void Random_skin_button_buys_unowned_skins_until_none_is_left()
        {
            // Each random buy costs 30. 100 leaves 70, with two skins owned: the default and the
            // new one, which becomes selected. Two more buys leave 10, own every skin and remove
            // the Random button.
            PlayerPrefs.SetInt(Game.RubinAmountKey, 100);
            Host.Boot();
            Do("click Skins", "click Random");
            Assert.Equal(70, StaticData.Rubins);
            Assert.Equal(2, StaticData.SkinProgressData.Skins.Count(s => s.Bought));
            Assert.Contains(" [selected]", Host.Show().Split('\n').Single(l => l.Contains(StaticData.CharacterCollection.GetCurrentSkin().Name)));

            Do("click Random", "click Random");
            Assert.True(StaticData.SkinProgressData.AllBought);
            Assert.False(UnityEngine.Object.FindObjectsOfType<RandomSkinButton>().Any());
            Assert.Equal(10, StaticData.Rubins);
        }

        [Fact]
        public void Rate_prompt_shows_every_fifteenth_level_until_liked()
        {
            // Index 30 shows Share, while index 29, the thirtieth level counted from one, shows
            // LikeUs instead. Clicking Like opens the store page for this app, and after that
            // index 29 shows Share again.
            PlayerPrefs.SetInt(Game.CurrentLevelKey, 30);
            Host.Boot();
            var restart = (RestartScreen)StaticData.UI.LoseScreen.RestartScreen;
            StaticData.UI.LoseScreen.Show();
            restart.Show();
            Assert.True(restart.ShareRoot.activeSelf);

            PlayerPrefs.SetInt(Game.CurrentLevelKey, 29);
            restart.Show();
            Assert.True(restart.LikeUsRoot.activeSelf);
            Assert.False(restart.ShareRoot.activeSelf);

            Do("click Like");
            Assert.Contains("[open url] market://details?id=" + Application.identifier, Output.ToString());
            restart.Show();
            Assert.True(restart.ShareRoot.activeSelf);
        }

        [Fact]
        public void Continue_offer_falls_to_the_restart_screen_when_timed_out_or_not_rewarded()
        {
            Host.Boot();
            // Death comes at about 1.2 s. Ten seconds later the timer is about half drained, and
            // after another 10.1 s it is gone, so the offer lasts about 20 s before the restart
            // screen replaces it.
            Do("wait 1.2", "wait 10");
            Assert.InRange(StaticData.UI.LoseScreen.ContinueScreen.Image.fillAmount, 0.45f, 0.55f);
            Do("wait 10.1");
            Assert.True(Shown("RestartScreen"));
            Assert.False(Shown("ContinueScreen"));

            // With ADS_NO_FILL set, Continue gets no reward, plays ErrorSound and falls straight
            // to the restart screen.
            Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
            Host.Boot();
            Do("wait 1.2", "click Continue");
            Assert.True(Shown("RestartScreen"));
            Assert.Equal(1, Count("[sound] ErrorSound"));
        }

        [Fact]
        public void Every_third_game_shows_an_interstitial()
        {
            // The game count carries over between boots: the first two games show no interstitial
            // and the third shows one.
            Host.Boot();
            Host.Boot();
            Assert.Equal(0, Count("[ads] interstitial shown"));
            Host.Boot();
            Assert.Equal(1, Count("[ads] interstitial shown"));
        }
    }
}
