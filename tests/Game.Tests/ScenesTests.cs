/*
 * Exercises SceneLoader: the offers that can come before a target scene, the interstitial, going
 * back with Escape together with load progress and scene events, refusing Scenes.None, banners and
 * their collider, and background processes. Register gives each Scenes value an empty scene, so a
 * switch has somewhere to go. Finish runs until the TransitionHandler returned by a switch is
 * done, for at most 5 s. Loads records the name of each newly active scene while an action runs
 * and detaches its handler in finally. Most asserts compare the order of active scenes or the log
 * lines caught by Logs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.PopularNotify;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>Switching scenes, the offers between them, background loads and banners.</summary>
    public class ScenesTests
    {
        /// <summary>Registers an empty scene under each name.</summary>
        static void Register(params Scenes[] scenes)
        {
            foreach (Scenes scene in scenes)
                Driver.RegisterScene(scene.ToString(), () => { });
        }

        /// <summary>Runs until the transition has faded in.</summary>
        static void Finish(TransitionHandler transition) => Assert.True(Driver.RunUntil(() => transition.isDone, 5));

        /// <summary>The names of the scenes that become active while the action runs.</summary>
        static List<string> Loads(Action action)
        {
            var loads = new List<string>();
            // Only the new scene's name is kept, in the order activeSceneChanged reports it.
            Action<Scene, Scene> record = (from, to) => loads.Add(to.name);
            SceneManager.activeSceneChanged += record;
            try { action(); }
            finally { SceneManager.activeSceneChanged -= record; }
            return loads;
        }

        // From a game's end the purchase offer is asked first and counts 1; the rate-me offer
        // counts 2 and shows before the target; its close button goes on to the target; the next
        // game's end counts 3 and shows the purchase offer.
        [Fact]
        public void SecondCountFromAGameSceneShowsRateMeAndTheThirdThePurchaseOffer()
        {
            Reset();
            Host.SceneRegistry.RegisterAll();
            // The switch starts from a game scene with a main camera, which the asserts expect to
            // lead to RateMeScene first.
            Driver.LoadScene("GameFloodExtinguish", () => Host.SceneKit.MainCamera());

            var loads = Loads(() =>
            {
                SceneLoader.SwitchToScene(Scenes.Office);
                Assert.True(Driver.RunUntil(() => Active == "RateMeScene", 3));
                // While RateMeScene shows, GetTargetScene still returns Office, where the close
                // button leads.
                Assert.Equal(Scenes.Office, SceneLoader.GetTargetScene());
                Driver.Run(0.6f);
                Driver.Tap(Find("CloseButton"));
                Assert.True(Driver.RunUntil(() => Active == "Office" && !SceneLoaderBase.IsTransitioning, 3));
                // Loading the game scene directly and switching again gives the third count, which
                // shows PurchaseMeNew.
                SceneManager.LoadScene("GameFloodExtinguish");
                SceneLoader.SwitchToScene(Scenes.Office);
                Assert.True(Driver.RunUntil(() => Active == "PurchaseMeNew", 3));
            });

            // Office comes from the close button and GameFloodExtinguish from the direct load, so
            // all four activations are listed in that order.
            Assert.Equal(new[] { "RateMeScene", "Office", "GameFloodExtinguish", "PurchaseMeNew" }, loads);
        }

        [Fact]
        public void InterstitialShowsOnASwitchToOfficeAndNotToMainMenu()
        {
            Reset();
            Register(Scenes.Office);
            Driver.LoadScene("MainMenu", () => { });

            // Each Logs wraps the whole switch together with its Finish, so messages logged during
            // the fade are caught too.
            var to_office = Logs(() => Finish(SceneLoader.SwitchToScene(Scenes.Office)));
            var to_menu = Logs(() => Finish(SceneLoader.SwitchToScene(Scenes.MainMenu)));

            Assert.Contains(to_office, l => l.text.Contains("interstitial opened"));
            Assert.DoesNotContain(to_menu, l => l.text.Contains("interstitial opened"));
        }

        [Fact]
        public void ForcedHomeAdsShowOnceBeforeTheTarget()
        {
            Reset();
            Register(Scenes.Office, Scenes.HomeADSBox);
            Driver.LoadScene("MainMenu", () => { });

            // The forced offer shows HomeADSBox in place of Office. Switching to the target from
            // there reaches Office, and the next switch goes straight to MainMenu because the
            // force is used only once.
            HomeAdsOffer.ForceShowNextScene();
            var loads = Loads(() =>
            {
                Finish(SceneLoader.SwitchToScene(Scenes.Office));
                Finish(SceneLoader.SwitchToScene(SceneLoader.GetTargetScene()));
                Finish(SceneLoader.SwitchToScene(Scenes.MainMenu));
            });

            Assert.Equal(new[] { "HomeADSBox", "Office", "MainMenu" }, loads);
        }

        [Fact]
        public void EscapeSwitchesBackWithLoadProgressAndTellsFromAndTo()
        {
            Reset();
            Register(Scenes.MainMenu);
            // A SwitchBackToScene with target MainMenu is placed in the Office scene, which makes
            // Escape go back.
            Driver.LoadScene("Office", () => new GameObject("Back").AddComponent<SwitchBackToScene>().target_scene = Scenes.MainMenu);
            var progress = new List<float>();
            Action<float> record = progress.Add;
            var told = new List<(Scenes, Scenes)>();
            SceneLoader.OnSceneLoadedDelegate tell = (from, to) => told.Add((from, to));
            SceneLoaderBase.OnLoadProgressChange += record;
            SceneLoader.OnSceneLoaded += tell;
            try
            {
                Driver.PressKey(KeyCode.Escape);
                // The run stops once the current scene is MainMenu and no transition runs, within
                // 5 s. Both handlers are detached in finally.
                Assert.True(Driver.RunUntil(() => SceneLoader.GetCurrentScene() == Scenes.MainMenu && !SceneLoaderBase.IsTransitioning, 5));
            }
            finally
            {
                SceneLoaderBase.OnLoadProgressChange -= record;
                SceneLoader.OnSceneLoaded -= tell;
            }

            // Exactly one pair, Office to MainMenu, is reported. Progress is reported more than
            // once and its last value is 1.
            Assert.Equal(new[] { (Scenes.Office, Scenes.MainMenu) }, told);
            Assert.True(progress.Count > 1);
            Assert.Equal(1f, progress[progress.Count - 1]);
        }

        [Fact]
        public void SwitchToNoneIsRefusedWithAnError()
        {
            Reset();
            Driver.LoadScene("Office", () => { });

            // SwitchToScene returns null for None and logs an error that names None. Two seconds
            // later the scene is still Office.
            var logs = Logs(() => Assert.Null(SceneLoader.SwitchToScene(Scenes.None)));
            Driver.Run(2);

            Assert.Contains(logs, l => l.type == LogType.Error && l.text.Contains("None"));
            Assert.Equal(Scenes.Office, SceneLoader.GetCurrentScene());
        }

        // The banner hides on the menu and sits at the top on the forest; an override beats the
        // scene's settings until an override without arguments gives them back.
        [Fact]
        public void BannerFollowsTheSceneUnlessOverridden()
        {
            Reset();
            Register(Scenes.GameForestExtinguish);
            Driver.LoadScene("MainMenu", () => { });
            // MainMenu shows no banner, so the reported size is zero.
            Assert.Equal(Vector2.zero, ManagerGoogle.GetBannerSizeInPX());

            Finish(SceneLoader.SwitchToScene(Scenes.GameForestExtinguish));
            Assert.Equal(AdPosition.Top, ManagerGoogle.GetAdPos());
            Assert.Equal(new Vector2(320, 50), ManagerGoogle.GetBannerSizeInPX());

            // Only pos is given, and GetAdPos reports Bottom. OverrideBannerSettings(false) hides
            // the banner, and the call with no arguments gives back the forest's top banner.
            SceneLoader.OverrideBannerSettings(pos: AdPosition.Bottom);
            Assert.Equal(AdPosition.Bottom, ManagerGoogle.GetAdPos());
            SceneLoader.OverrideBannerSettings(false);
            Assert.Equal(Vector2.zero, ManagerGoogle.GetBannerSizeInPX());
            SceneLoader.OverrideBannerSettings();
            Assert.Equal(AdPosition.Top, ManagerGoogle.GetAdPos());
        }

        [Fact]
        public void BannerColliderTakesTheBannersSize()
        {
            Reset();
            BoxCollider2D box = null;
            Driver.LoadScene("GameForestExtinguish", () =>
            {
                Host.SceneKit.MainCamera();
                box = new GameObject("BannerPanel").AddComponent<BannerPannelCollider>().GetComponent<BoxCollider2D>();
            });

            // Orthographic size 5: 10 world units over 1080 pixels; the 320 x 50 banner, margin 0.2.
            float unit = 10f / 1080;
            // unit = 10/1080 ≈ 0.00926. Width 320u + 50u·0.2 = 330u ≈ 3.056, height 50u·1.2 = 60u
            // ≈ 0.556, y position 5, the orthographic size, and offset -25u ≈ -0.231, half the
            // banner's height.
            Assert.Equal(320 * unit + 50 * unit * 0.2f, box.size.x, 3);
            Assert.Equal(50 * unit * 1.2f, box.size.y, 3);
            Assert.Equal(5f, box.transform.position.y, 3);
            Assert.Equal(-25 * unit, box.offset.y, 3);
        }

        // An aborted load stops at once; a switch keeps only the loads necessary for the target; a
        // load that ends as it starts lets its waiter go on.
        [Fact]
        public void AbortStopsALoadAndASwitchKeepsOnlyTheNecessaryOnes()
        {
            Reset();
            Register(Scenes.Office);
            Driver.LoadScene("MainMenu", () => { });
            var steps = new int[3];
            // Each Count coroutine raises its own slot every frame and never ends, so steps shows
            // whether it is still being run.
            IEnumerator Count(int i) { while (true) { steps[i]++; yield return null; } }

            new BackgroundProcess(Count(0), "kept").SetNecessaryFor(new[] { Scenes.Office }).Start();
            new BackgroundProcess(Count(1), "dropped").Start();
            var aborted = new BackgroundProcess(Count(2), "aborted").Start();
            Driver.Run(0.1f);
            // at_abort is read before Abort. 0.1 s later slot 2 has not moved and its loadable is
            // not done, while the dropped process kept running.
            int at_abort = steps[2];
            BackgroundProcess.Abort("aborted");
            Driver.Run(0.1f);

            Assert.True(at_abort > 0);
            Assert.Equal(at_abort, steps[2]);
            Assert.False(aborted.loadable.isDone);
            Assert.True(steps[1] > 0);

            // After the switch to Office, kept, which is marked necessary for Office, still
            // advances, and dropped, which is not marked, has stopped.
            Finish(SceneLoader.SwitchToScene(Scenes.Office));
            int[] before = (int[])steps.Clone();
            Driver.Run(0.1f);

            Assert.True(steps[0] > before[0]);
            Assert.Equal(before[1], steps[1]);

            // A coroutine waiting on a load that ends as it starts goes on.
            bool resumed = false;
            IEnumerator Nothing() { yield break; }
            // Wait yields the enumerator of a process whose coroutine ends at once, so one step
            // resumes it and sets resumed.
            IEnumerator Wait() { yield return new BackgroundProcess(Nothing(), "empty").GetEnumerator(); resumed = true; }
            SceneLoaderBase.Instance.StartCoroutine(Wait());
            Driver.Step();
            Assert.True(resumed);
        }
    }
}
