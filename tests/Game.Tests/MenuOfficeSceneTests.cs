/*
 * Runs the main menu and office scenes built by the host and checks sound timing, the office
 * button, the office intro, the crew walk, the level choice and the TV anchor. Heard and Played
 * tell which sounds have played so far. FirstVisit writes OfficeController's static m_FirstLoad
 * through reflection, because a static field keeps its value across tests in one process. At
 * checks whether a named object stands at the position of the object of the same name plus "Spot".
 */
using System;
using System.Reflection;
using OBTAVEL;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValnoVik;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// The main menu and the office, loaded through the host's builders.
    /// </summary>
    public class MenuOfficeSceneTests
    {
        /// <summary>
        /// Voice holds once any of p-1, p-2 or p-3 has been heard.
        /// </summary>
        static bool Voice() => Heard("p-1") || Heard("p-2") || Heard("p-3");

        /// <summary>The office remembers its intro across visits of one run; each test is a new run.</summary>
        static void FirstVisit(bool first) =>
            typeof(OfficeController).GetField("m_FirstLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, !first);

        /// <summary>
        /// At is true once the named object stands where its Spot object is; the office test waits
        /// for Chief, Fireman and Pilot.
        /// </summary>
        static bool At(string name) => Find(name).transform.position == Find(name + "Spot").transform.position;

        [Fact]
        public void MenuSpeaksAfterASecondAndTheOfficeButtonOpensTheOfficeReleasingAudio()
        {
            // With step: false the first frame has not run, so the menu's timing starts here:
            // music is heard by 0.9 s but no voice until after 1 s.
            Load("MainMenu", step: false);
            Assert.Equal(1, Find("ZoneContainer").transform.childCount);
            Driver.Run(0.9f);
            Assert.True(Heard("GameBackground"));
            Assert.False(Voice());
            Driver.Run(0.2f);
            Assert.True(Voice());
            // Played is cleared, so the assert after ten more seconds needs a new voice line: the
            // menu keeps speaking.
            Played.Clear();
            Driver.Run(10f);
            Assert.True(Voice());

            Driver.Tap(Find("OfficeButton"));
            // 0.6 s after the tap the music group no longer plays GameBackground, and the office
            // must become active within 3 s.
            Driver.Run(0.6f);
            Assert.False(AudioController.GetGroup(StreamGroup.MUSIC).IsSoundPlaying("GameBackground"));
            Assert.True(Driver.RunUntil(() => Active == "Office", 3));
        }

        [Fact]
        public void OfficeButtonIgnoresTapsWhileItsClickPlays()
        {
            Load("MainMenu", step: false);
            Driver.Run(0.1f);
            // The second tap comes while the first click still plays, so only one Button - Click
            // is recorded.
            Driver.Tap(Find("OfficeButton"));
            Driver.Tap(Find("OfficeButton"));
            Assert.Single(Played.FindAll(s => s.clip == "Button - Click"));
        }

        [Fact]
        public void OfficePicksAnotherLevelWalksItsCrewOutAndLoadsIt()
        {
            // FirstVisit(true) makes this the office's first visit, so the intro with p-4 plays on
            // the first step.
            FirstVisit(true);
            Load("Office", step: false);
            // The games stay empty here: only the switch to them is looked at.
            foreach (string scene in Enum.GetNames(typeof(Scenes)))
                if (scene != "Office") Driver.RegisterScene(scene, () => { });
            // LastLevel starts at 0. The asserts expect the office to choose another scene than
            // GameAvalanche and to save a LastLevel other than 0.
            PlayerPrefs.SetInt("LastLevel", 0);
            Driver.Step();
            Assert.True(Heard("p-4"));

            Assert.True(Driver.RunUntil(() => At("Chief") && At("Fireman") && At("Pilot"), 10));
            Assert.Equal("Office", Active);
            Assert.True(Driver.RunUntil(() => Active != "Office", 12));
            Assert.NotEqual("GameAvalanche", Active);
            Assert.NotEqual(0, PlayerPrefs.GetInt("LastLevel"));

            // A second visit goes straight to the alarm, with no intro.
            Played.Clear();
            // Loading Office again within the same test counts as a second visit: within 1 s p-6
            // plays and p-4 does not.
            SceneManager.LoadScene("Office");
            Driver.Run(1f);
            Assert.True(Heard("p-6"));
            Assert.False(Heard("p-4"));
        }

        [Fact]
        public void OfficeAlarmRingsAndTheTvShowsAnotherAnchorThenTheNews()
        {
            // The intro is skipped, and LastTVCharacter is set to Anchor before the first step so
            // that the TV has to pick a different skin.
            FirstVisit(false);
            Load("Office", step: false);
            PlayerPrefs.SetString("LastTVCharacter", "Anchor");
            Driver.Step();
            Assert.Equal("Idle", Anim("TV"));
            Assert.Equal("On", Anim("Alert"));
            Assert.True(Heard("kolokol pozar"));
            Assert.True(Heard("Serena"));

            // After 0.6 s the skin is neither Anchor nor default and has been saved as
            // LastTVCharacter. After 1.5 s more the TV plays NewsLine.
            Driver.Run(0.6f);
            string skin = Get<Spine.Unity.SkeletonAnimation>("TVCharacter").skeleton.Skin.Name;
            Assert.NotEqual("Anchor", skin);
            Assert.NotEqual("default", skin);
            Assert.Equal(skin, PlayerPrefs.GetString("LastTVCharacter"));
            Driver.Run(1.5f);
            Assert.Equal("NewsLine", Anim("TV"));

            // With no other anchor left to choose, the last one shows again.
            SceneManager.LoadScene("Office");
            Driver.Step();
            // Removing every skin except default and the one just shown leaves no other choice, so
            // the same skin comes back.
            Get<Spine.Unity.SkeletonAnimation>("TVCharacter").skeleton.Data.Skins.RemoveAll(s => s.Name != "default" && s.Name != skin);
            Driver.Run(0.6f);
            Assert.Equal(skin, Get<Spine.Unity.SkeletonAnimation>("TVCharacter").skeleton.Skin.Name);
        }
    }
}
