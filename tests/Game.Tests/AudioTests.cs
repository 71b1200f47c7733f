using System;
using System.Collections.Generic;
using System.IO;
using Languages;
using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.Localization;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

public class AudioTests
{
    /// <summary>Every sound started while the action runs: the source, its clip's name when it started, its group object.</summary>
    static List<(AudioSource source, string clip, string group)> Record(Action action)
    {
        var started = new List<(AudioSource, string, string)>();
        Action<AudioSource> record = s => started.Add((s, s.clip.name, s.gameObject.name));
        Driver.SoundStarted += record;
        try { action(); }
        finally { Driver.SoundStarted -= record; }
        return started;
    }

    /// <summary>A UI object as a panel holds it: under an overlay canvas, with an image to hit.</summary>
    static GameObject UiObject(string name, params Type[] components)
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var go = new GameObject(name, typeof(RectTransform), typeof(Image));
        go.transform.SetParent(canvas.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        foreach (var type in components)
            go.AddComponent(type);
        return go;
    }

    static AudioToggle SettingsToggle(AudioToggle.Toggles type)
    {
        var toggle = UiObject(type + "Toggle", typeof(Toggle), typeof(AudioToggle)).GetComponent<AudioToggle>();
        toggle.ToggleType = type;
        return toggle;
    }

    [Fact]
    public void NameListPlaysInTurnWithItsIntervals()
    {
        Driver.Reset();
        Driver.LoadScene("AudioList", () => { });
        float length = 0;
        // p-4 and p-5 are 1.5 s each, and 0.5 s follows each.
        var first = Record(() => length = AudioController.PlaySound(new[] { "p-4", "p-5" }, StreamGroup.VOICE, 0.5f));
        var early = Record(() => Driver.Run(1.9f));
        var second = Record(() => Driver.Run(0.2f));

        Assert.Equal(4f, length, 3);
        Assert.Equal(("p-4", "VOICE"), (first[0].clip, first[0].group));
        Assert.Empty(early);
        Assert.Equal(("p-5", "VOICE"), (second[0].clip, second[0].group));
    }

    [Fact]
    public void ListCompletesAfterItsWholeLength()
    {
        Driver.Reset();
        Driver.LoadScene("AudioComplete", () => { });
        bool done = false;
        float length = AudioControllerBase.Play(new[] { "victory", "din" }).Intervals(new[] { 1f }).OnComplete(() => done = true).Start();

        Assert.Equal(2f, length, 3);
        Driver.Run(1.9f);
        Assert.False(done);
        Driver.Run(0.2f);
        Assert.True(done);
    }

    [Fact]
    public void SavedMuteSurvivesANewRunAndMutedGroupIsSilent()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            Driver.Reset();
            Driver.PrefsFile = prefs;
            Driver.LoadScene("AudioMute", () => { });
            AudioController.MuteStreams(StreamGroup.FX, true, true);

            Driver.Reset();
            Driver.PrefsFile = prefs;
            Driver.LoadScene("AudioMute", () => { });
            var started = Record(() => AudioController.PlaySound("victory"));

            Assert.True(AudioController.GetGroup(StreamGroup.FX).IsMuted());
            Assert.False(AudioController.GetGroup(StreamGroup.VOICE).IsMuted());
            Assert.All(started, s => Assert.True(s.source.mute));
        }
        finally { File.Delete(prefs); }
    }

    [Fact]
    public void UnsavedMuteIsForgottenInANewRun()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            Driver.Reset();
            Driver.PrefsFile = prefs;
            Driver.LoadScene("AudioMute", () => { });
            AudioController.MuteStreams(StreamGroup.FX, true);

            Driver.Reset();
            Driver.PrefsFile = prefs;
            Driver.LoadScene("AudioMute", () => { });
            Assert.False(AudioController.GetGroup(StreamGroup.FX).IsMuted());
        }
        finally { File.Delete(prefs); }
    }

    [Fact]
    public void ReleaseStopsWhatPlaysAndTheNextPlayMakesNewStreams()
    {
        Driver.Reset();
        Driver.LoadScene("AudioRelease", () => { });
        AudioControllerBase.PlayMusic("GameBackground", 1);
        var siren = AudioControllerBase.Play("Serena").Loop(true).Start();
        siren.GetStream(out AudioStream stream);
        Driver.Run(0.5f);

        AudioControllerBase.Release();
        Driver.Step();

        Assert.False(AudioController.IsSoundPlaying("GameBackground", StreamGroup.MUSIC));
        Assert.False(AudioController.IsSoundPlaying("Serena", StreamGroup.FX));
        Assert.Null(GameObject.Find("FX"));

        var started = Record(() => AudioController.PlaySound("din"));
        Assert.Equal(("din", "FX"), (started[0].clip, started[0].group));
        Assert.True(started[0].source.isPlaying);
    }

    [Fact]
    public void ReleaseKeepingMusicStopsOnlyTheOtherGroups()
    {
        Driver.Reset();
        Driver.LoadScene("AudioRelease", () => { });
        AudioControllerBase.PlayMusic("GameBackground", 1);
        AudioControllerBase.Play("Serena").Loop(true).Start();

        AudioControllerBase.Release(true);
        Driver.Run(3f);

        Assert.True(AudioController.IsSoundPlaying("GameBackground", StreamGroup.MUSIC));
        Assert.False(AudioController.IsSoundPlaying("Serena", StreamGroup.FX));
    }

    [Fact]
    public void SoloGroupStopsItsLastSoundForTheNext()
    {
        Driver.Reset();
        Driver.LoadScene("AudioSolo", () => { });
        AudioController.PlaySound("p-1", StreamGroup.VOICE);
        AudioController.PlaySound("p-2", StreamGroup.VOICE);
        AudioController.PlaySound("din");
        AudioController.PlaySound("victory");

        Assert.False(AudioController.IsSoundPlaying("p-1", StreamGroup.VOICE));
        Assert.True(AudioController.IsSoundPlaying("p-2", StreamGroup.VOICE));
        Assert.True(AudioController.IsSoundPlaying("din", StreamGroup.FX));
        Assert.Equal(1, AudioController.StopSound("din", StreamGroup.FX));
        Assert.True(AudioController.IsSoundPlaying("victory", StreamGroup.FX));
    }

    [Fact]
    public void PauseHoldsSoundsButThoseThatIgnoreIt()
    {
        Driver.Reset();
        Driver.LoadScene("AudioPause", () => { });
        AudioController.PlaySound("din");
        AudioControllerBase.Play("victory").IgnorePause().Start();

        PauseManager.SetPause(true);
        Driver.Run(1f);

        Assert.True(AudioController.IsSoundPlaying("din", StreamGroup.FX));
        Assert.False(AudioController.IsSoundPlaying("victory", StreamGroup.FX));
    }

    [Fact]
    public void MissingSoundWarnsAndPlaysNothing()
    {
        Driver.Reset();
        Driver.LoadScene("AudioMissing", () => { });
        var warnings = new List<string>();
        Action<LogType, string> log = (t, m) => { if (t == LogType.Warning) warnings.Add(m); };
        Driver.Logged += log;
        try
        {
            float length = 1;
            var started = Record(() => length = AudioController.PlaySound("no such sound"));
            Assert.Equal(0f, length);
            Assert.Empty(started);
            Assert.Contains(warnings, w => w.Contains("no such sound"));
        }
        finally { Driver.Logged -= log; }
    }

    [Fact]
    public void SoundsToggleMutesAllStreamsAndIsRemembered()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            Driver.Reset();
            Driver.PrefsFile = prefs;
            AudioToggle toggle = null;
            Driver.LoadScene("Settings", () => toggle = SettingsToggle(AudioToggle.Toggles.Sounds));
            Assert.False(toggle.GetComponent<Toggle>().isOn);

            Driver.Tap(toggle.gameObject);

            foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
                Assert.True(AudioController.GetGroup(group).IsMuted());

            Driver.Reset();
            Driver.PrefsFile = prefs;
            Driver.LoadScene("Settings", () => toggle = SettingsToggle(AudioToggle.Toggles.Sounds));
            Assert.True(toggle.GetComponent<Toggle>().isOn);
            Assert.True(AudioController.GetGroup(StreamGroup.MUSIC).IsMuted());
        }
        finally { File.Delete(prefs); }
    }

    [Fact]
    public void VibrationToggleShowsOnlyWhereAllowedAndSwitchesVibrationOff()
    {
        Driver.Reset();
        Driver.Platform = RuntimePlatform.WindowsPlayer;
        AudioToggle toggle = null;
        Driver.LoadScene("Settings", () => toggle = SettingsToggle(AudioToggle.Toggles.Vibro));
        Assert.False(toggle.gameObject.activeSelf);

        Driver.Reset();
        Driver.LoadScene("Settings", () => toggle = SettingsToggle(AudioToggle.Toggles.Vibro));
        Assert.True(toggle.gameObject.activeSelf);
        Driver.Tap(toggle.gameObject);
        Assert.False(Vibration.IsEnabled());
    }

    [Fact]
    public void ClickPlaysTheClickSoundAndVibrates()
    {
        Driver.Reset();
        var logs = new List<string>();
        Action<LogType, string> log = (t, m) => logs.Add(m);
        GameObject button = null;
        Driver.LoadScene("Click", () => button = UiObject("Button", typeof(ButtonClickSound)));
        Driver.Logged += log;
        try
        {
            var started = Record(() => Driver.Tap(button));
            Assert.Equal(("Button - Click", "FX"), (started[0].clip, started[0].group));
            Assert.Contains("Vibrate 20 ms", logs);
        }
        finally { Driver.Logged -= log; }
    }

    [Fact]
    public void LanguageTextShowsItsAliasAndFollowsTheLanguage()
    {
        Driver.Reset();
        Text text = null;
        Driver.LoadScene("Language", () =>
        {
            var go = new GameObject("PlayLabel", typeof(RectTransform), typeof(Text));
            go.AddComponent<LanguageText>().alias = LanguageText.AliasNames.play_btn;
            text = go.GetComponent<Text>();
        });
        Assert.Equal("Играть", text.text);

        LocalizationManager.SetLanguage(Language.english);

        Assert.Equal("Play", text.text);
    }

    [Fact]
    public void TimelinePlaysItsNamedSoundWhenTheDirectorReachesIt()
    {
        Driver.Reset();
        Driver.LoadScene("Cutscene", () =>
        {
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            var track = timeline.CreateTrack<DalmeRa.AudioPlayTrack>(null, "Audio");
            var clip = track.CreateClip<DalmeRa.AudioPlayName>();
            clip.start = 1;
            clip.duration = 1;
            ((DalmeRa.AudioPlayName)clip.asset).sound_name = "victory";
            new GameObject("Director").AddComponent<PlayableDirector>().playableAsset = timeline;
        });

        var before = Record(() => Driver.Run(0.9f));
        var reached = Record(() => Driver.Run(0.2f));

        Assert.Empty(before);
        Assert.Equal(("victory", "FX"), (reached[0].clip, reached[0].group));
    }
}
