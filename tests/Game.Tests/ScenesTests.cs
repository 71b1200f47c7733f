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

public class ScenesTests
{
    /// <summary>Registers an empty scene under each name.</summary>
    static void Register(params Scenes[] scenes)
    {
        foreach (Scenes scene in scenes)
            Driver.RegisterScene(scene.ToString(), () => { });
    }

    /// <summary>Runs until the transition has faded in.</summary>
    static void Finish(TransitionHandler transition)
    {
        Assert.True(Driver.RunUntil(() => transition.isDone, 5));
    }

    /// <summary>The names of the scenes that become active while the action runs.</summary>
    static List<string> Loads(Action action)
    {
        var loads = new List<string>();
        Action<Scene, Scene> record = (from, to) => loads.Add(to.name);
        SceneManager.activeSceneChanged += record;
        try { action(); }
        finally { SceneManager.activeSceneChanged -= record; }
        return loads;
    }

    /// <summary>Every line logged while the action runs.</summary>
    static List<(LogType type, string text)> Logs(Action action)
    {
        var logs = new List<(LogType, string)>();
        Action<LogType, string> record = (type, text) => logs.Add((type, text));
        Driver.Logged += record;
        try { action(); }
        finally { Driver.Logged -= record; }
        return logs;
    }

    [Fact]
    public void SecondCountFromAGameSceneGoesThroughRateMeBeforeTheTarget()
    {
        Driver.Reset();
        Register(Scenes.Office, Scenes.RateMeScene);
        Driver.LoadScene("GameForestExtinguish", () => { });

        // The purchase offer is asked first and counts 1; the rate-me offer counts 2.
        var loads = Loads(() =>
        {
            Finish(SceneLoader.SwitchToScene(Scenes.Office));
            Assert.Equal(Scenes.Office, SceneLoader.GetTargetScene());
            Finish(SceneLoader.SwitchToScene(SceneLoader.GetTargetScene()));
        });

        Assert.Equal(new[] { "RateMeScene", "Office" }, loads);
    }

    [Fact]
    public void InterstitialShowsOnASwitchToOfficeAndNotToMainMenu()
    {
        Driver.Reset();
        Register(Scenes.Office);
        Driver.LoadScene("MainMenu", () => { });

        var to_office = Logs(() => Finish(SceneLoader.SwitchToScene(Scenes.Office)));
        var to_menu = Logs(() => Finish(SceneLoader.SwitchToScene(Scenes.MainMenu)));

        Assert.Contains(to_office, l => l.text.Contains("interstitial opened"));
        Assert.DoesNotContain(to_menu, l => l.text.Contains("interstitial opened"));
    }

    [Fact]
    public void EscapeSwitchesBackWithLoadProgress()
    {
        Driver.Reset();
        Register(Scenes.MainMenu);
        Driver.LoadScene("Office", () => new GameObject("Back").AddComponent<SwitchBackToScene>().target_scene = Scenes.MainMenu);
        var progress = new List<float>();
        Action<float> record = progress.Add;
        SceneLoaderBase.OnLoadProgressChange += record;
        try
        {
            Driver.PressKey(KeyCode.Escape);
            Assert.True(Driver.RunUntil(() => SceneLoader.GetCurrentScene() == Scenes.MainMenu && !SceneLoaderBase.IsTransitioning, 5));
        }
        finally { SceneLoaderBase.OnLoadProgressChange -= record; }

        Assert.True(progress.Count > 1);
        Assert.Equal(1f, progress[progress.Count - 1]);
    }

    [Fact]
    public void SwitchToNoneIsRefusedWithAnError()
    {
        Driver.Reset();
        Driver.LoadScene("Office", () => { });

        var logs = Logs(() => Assert.Null(SceneLoader.SwitchToScene(Scenes.None)));
        Driver.Run(2);

        Assert.Contains(logs, l => l.type == LogType.Error && l.text.Contains("None"));
        Assert.Equal(Scenes.Office, SceneLoader.GetCurrentScene());
    }

    [Fact]
    public void ForcedHomeAdsShowOnceBeforeTheTarget()
    {
        Driver.Reset();
        Register(Scenes.Office, Scenes.HomeADSBox);
        Driver.LoadScene("MainMenu", () => { });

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
    public void BannerHidesOnMainMenuAndSitsAtTheTopOnForestExtinguish()
    {
        Driver.Reset();
        Register(Scenes.GameForestExtinguish);
        Driver.LoadScene("MainMenu", () => { });
        Assert.Equal(Vector2.zero, ManagerGoogle.GetBannerSizeInPX());

        Finish(SceneLoader.SwitchToScene(Scenes.GameForestExtinguish));

        Assert.Equal(AdPosition.Top, ManagerGoogle.GetAdPos());
        Assert.Equal(new Vector2(320, 50), ManagerGoogle.GetBannerSizeInPX());
    }

    [Fact]
    public void OverriddenBannerSettingsBeatTheScenes()
    {
        Driver.Reset();
        Driver.LoadScene("GameForestExtinguish", () => { });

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
        Driver.Reset();
        BoxCollider2D box = null;
        Driver.LoadScene("GameForestExtinguish", () =>
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            box = new GameObject("BannerPanel").AddComponent<BannerPannelCollider>().GetComponent<BoxCollider2D>();
        });

        // Orthographic size 5: 10 world units over 1080 pixels; the 320 x 50 banner, margin 0.2.
        float unit = 10f / 1080;
        Assert.Equal(320 * unit + 50 * unit * 0.2f, box.size.x, 3);
        Assert.Equal(50 * unit * 1.2f, box.size.y, 3);
        Assert.Equal(5f, box.transform.position.y, 3);
        Assert.Equal(-25 * unit, box.offset.y, 3);
    }

    [Fact]
    public void AbortedBackgroundLoadStops()
    {
        Driver.Reset();
        Driver.LoadScene("Office", () => { });
        int steps = 0;
        IEnumerator Count() { while (true) { steps++; yield return null; } }

        var process = new BackgroundProcess(Count(), "count").Start();
        Driver.Run(0.1f);
        int before = steps;
        BackgroundProcess.Abort("count");
        Driver.Run(0.1f);

        Assert.True(before > 0);
        Assert.Equal(before, steps);
        Assert.False(process.loadable.isDone);
    }

    [Fact]
    public void SwitchKeepsOnlyTheLoadsNecessaryForTheTarget()
    {
        Driver.Reset();
        Register(Scenes.Office);
        Driver.LoadScene("MainMenu", () => { });
        var steps = new int[2];
        IEnumerator Count(int i) { while (true) { steps[i]++; yield return null; } }

        new BackgroundProcess(Count(0), "kept").SetNecessaryFor(new[] { Scenes.Office }).Start();
        new BackgroundProcess(Count(1), "dropped").Start();
        Finish(SceneLoader.SwitchToScene(Scenes.Office));
        int[] before = (int[])steps.Clone();
        Driver.Run(0.1f);

        Assert.True(steps[0] > before[0]);
        Assert.Equal(before[1], steps[1]);
    }
}
