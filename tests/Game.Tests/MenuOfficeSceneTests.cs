using System;
using System.Collections.Generic;
using System.Reflection;
using OBTAVEL;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValnoVik;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The main menu and the office (jobs G1, G2) and the offer scenes, loaded through the host's builders.
    /// </summary>
    public class MenuOfficeSceneTests
    {
        static readonly List<string> sounds = new List<string>();
        static readonly Action<AudioSource> record = source => sounds.Add(source.clip.name);

        static void Start(string scene)
        {
            Driver.Reset();
            Host.SceneRegistry.RegisterAll();
            sounds.Clear();
            Driver.SoundStarted -= record;
            Driver.SoundStarted += record;
            SceneManager.LoadScene(scene);
        }

        static string Active => SceneManager.GetActiveScene().name;
        static bool Voice(List<string> played) => played.Exists(s => s == "p-1" || s == "p-2" || s == "p-3");

        /// <summary>The office remembers its intro across visits of one run; each test is a new run.</summary>
        static void FirstVisit(bool first) =>
            typeof(OfficeController).GetField("m_FirstLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, !first);

        static bool At(string name) => GameObject.Find(name).transform.position == GameObject.Find(name + "Spot").transform.position;

        [Fact]
        public void MenuSpeaksAfterASecondAndTheOfficeButtonOpensTheOfficeReleasingAudio()
        {
            Start("MainMenu");
            Assert.Equal(1, GameObject.Find("ZoneContainer").transform.childCount);
            Driver.Run(0.9f);
            Assert.Contains("GameBackground", sounds);
            Assert.False(Voice(sounds));
            Driver.Run(0.2f);
            Assert.True(Voice(sounds));
            sounds.Clear();
            Driver.Run(10f);
            Assert.True(Voice(sounds));

            Driver.Tap(GameObject.Find("OfficeButton"));
            Driver.Run(0.6f);
            Assert.False(AudioController.GetGroup(StreamGroup.MUSIC).IsSoundPlaying("GameBackground"));
            Assert.True(Driver.RunUntil(() => Active == "Office", 3));
        }

        [Fact]
        public void OfficeButtonIgnoresTapsWhileItsClickPlays()
        {
            Start("MainMenu");
            Driver.Run(0.1f);
            Driver.Tap(GameObject.Find("OfficeButton"));
            Driver.Tap(GameObject.Find("OfficeButton"));
            Assert.Single(sounds.FindAll(s => s == "Button - Click"));
        }

        [Fact]
        public void OfficePicksAnotherLevelWalksItsCrewOutAndLoadsIt()
        {
            FirstVisit(true);
            Start("Office");
            // The games stay empty here: only the switch to them is looked at.
            foreach (string scene in Enum.GetNames(typeof(Scenes)))
                if (scene != "Office") Driver.RegisterScene(scene, () => { });
            PlayerPrefs.SetInt("LastLevel", 0);
            Driver.Step();
            Assert.Contains("p-4", sounds);

            Assert.True(Driver.RunUntil(() => At("Chief") && At("Fireman") && At("Pilot"), 10));
            Assert.Equal("Office", Active);
            Assert.True(Driver.RunUntil(() => Active != "Office", 12));
            Assert.NotEqual("GameAvalanche", Active);
            Assert.NotEqual(0, PlayerPrefs.GetInt("LastLevel"));

            // A second visit goes straight to the alarm, with no intro.
            sounds.Clear();
            SceneManager.LoadScene("Office");
            Driver.Run(1f);
            Assert.Contains("p-6", sounds);
            Assert.DoesNotContain("p-4", sounds);
        }

        [Fact]
        public void OfficeAlarmRingsAndTheTvShowsAnotherAnchorThenTheNews()
        {
            FirstVisit(false);
            Start("Office");
            PlayerPrefs.SetString("LastTVCharacter", "Anchor");
            Driver.Step();
            var tv = GameObject.Find("TV").GetComponent<SkeletonAnimation>();
            Assert.Equal("Idle", tv.state.GetCurrent(0).Animation.Name);
            Assert.Equal("On", GameObject.Find("Alert").GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name);
            Assert.Contains("kolokol pozar", sounds);
            Assert.Contains("Serena", sounds);

            Driver.Run(0.6f);
            string skin = GameObject.Find("TVCharacter").GetComponent<SkeletonAnimation>().skeleton.Skin.Name;
            Assert.NotEqual("Anchor", skin);
            Assert.NotEqual("default", skin);
            Assert.Equal(skin, PlayerPrefs.GetString("LastTVCharacter"));
            Driver.Run(1.5f);
            Assert.Equal("NewsLine", tv.state.GetCurrent(0).Animation.Name);
        }

        [Fact]
        public void OfferSceneCloseGoesOnToTheTarget()
        {
            Start("MainMenu");
            Driver.LoadScene("GameFloodExtinguish", () => Host.SceneKit.MainCamera());
            // From a game's end the rate-me offer (second count) is shown before the office.
            SceneLoader.SwitchToScene(Scenes.Office);
            Assert.True(Driver.RunUntil(() => Active == "RateMeScene", 3));
            Driver.Run(0.6f);
            Driver.Tap(GameObject.Find("CloseButton"));
            Assert.True(Driver.RunUntil(() => Active == "Office", 3));
        }
    }
}
