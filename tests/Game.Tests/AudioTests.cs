/*
 * Drives the audio controller, its settings toggles and the button click sound through small
 * scenes that Driver loads. The tests check which sounds start, when they complete, and which mute
 * and vibration settings carry into a later run. Each test starts with Reset, or with TwoRuns,
 * which resets twice and points both runs at one new temporary prefs file. Sounds collects the
 * sounds started during an action as records of clip name, group name and source. Driver.Run
 * advances time in seconds, so the timings in the asserts follow from the clip lengths and the
 * gaps between them.
 */
using System;
using System.IO;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>Playing sounds and the sound settings.</summary>
    public class AudioTests
    {
        /// <summary>Two runs of the game on one device: the second starts with what the first saved.</summary>
        static void TwoRuns(Action first, Action second)
        {
            // GetTempFileName creates the file, so it is deleted at once and only the path is
            // kept: the first run must find no saved prefs at all.
            string prefs = Path.GetTempFileName();
            File.Delete(prefs);
            try
            {
                // Reset comes before each action, and PrefsFile is set again after every Reset, so
                // both runs read and write the same path and nothing else links the first run to
                // the second.
                foreach (Action run in new[] { first, second })
                {
                    Reset();
                    Driver.PrefsFile = prefs;
                    run();
                }
            }
            finally { File.Delete(prefs); }
        }

        /// <summary>
        /// The toggle is found by the enum name plus "Toggle", so Sounds looks up "SoundsToggle".
        /// The AudioToggle is added and its type set inside a LoadScene builder, so it exists when
        /// the scene starts.
        /// </summary>
        static AudioToggle SettingsToggle(AudioToggle.Toggles type)
        {
            var toggle = Ui<Toggle>(type + "Toggle").gameObject.AddComponent<AudioToggle>();
            toggle.ToggleType = type;
            return toggle;
        }

        [Fact]
        public void NameListPlaysInTurnWithItsIntervalsAndCompletesAfterItsWholeLength()
        {
            Reset();
            Driver.LoadScene("AudioList", () => { });
            float length = 0;
            bool done = false;
            // p-4 and p-5 are 1.5 s each, and 0.5 s follows each.
            var first = Sounds(() => length = AudioController.PlaySound(new[] { "p-4", "p-5" }, out AudioStream _, StreamGroup.VOICE, 0.5f, on_complete: () => done = true));
            // The first clip and its gap end at 1.5 + 0.5 = 2.0 s, so nothing new starts by 1.9 s.
            // The next 0.2 s reaches 2.1 s and p-5 starts.
            var early = Sounds(() => Driver.Run(1.9f));
            var second = Sounds(() => Driver.Run(0.2f));

            // The returned length counts each clip and the interval after it: 1.5 + 0.5 + 1.5 +
            // 0.5 = 4 s, compared to three decimal places.
            Assert.Equal(4f, length, 3);
            Assert.Equal(("p-4", "VOICE"), (first[0].clip, first[0].group));
            Assert.Empty(early);
            Assert.Equal(("p-5", "VOICE"), (second[0].clip, second[0].group));
            // Time is now 2.1 s, and 1.8 s more reaches 3.9 s, still short of the 4 s length, so
            // on_complete has not fired. The last 0.2 s passes 4 s.
            Driver.Run(1.8f);
            Assert.False(done);
            Driver.Run(0.2f);
            Assert.True(done);
        }

        [Fact]
        public void UnsavedMuteIsForgottenInANewRun()
        {
            TwoRuns(() =>
            {
                Driver.LoadScene("AudioMute", () => { });
                // The mute is never saved, so the second run reads the same prefs file and still
                // starts with VOICE unmuted.
                AudioController.MuteStreams(StreamGroup.VOICE, true);
            }, () =>
            {
                Driver.LoadScene("AudioMute", () => { });
                Assert.False(AudioController.GetGroup(StreamGroup.VOICE).IsMuted());
            });
        }

        // A play on a source the group already streams takes its stream: the first play stops
        // and only the second completes.
        [Fact]
        public void ASecondPlayOnTheSameSourceStopsTheFirst()
        {
            Reset();
            AudioSource source = null;
            // The source is created inside the scene builder, so it exists in the loaded scene
            // before either play uses it.
            Driver.LoadScene("AudioSource", () => source = new GameObject("Speaker").AddComponent<AudioSource>());
            bool first = false, second = false;
            AudioController.PlaySound("victory", source, on_complete: () => first = true);
            AudioController.PlaySound("din", source, on_complete: () => second = true);
            // Ten seconds is taken as enough for din to finish. first stays false because the
            // replaced play's on_complete is never called.
            Driver.Run(10);
            Assert.True(second);
            Assert.False(first);
        }

        [Fact]
        public void ReleaseKeepingMusicStopsTheOthersAndFullReleaseMakesNewStreams()
        {
            Reset();
            Driver.LoadScene("AudioRelease", () => { });
            AudioControllerBase.PlayMusic("GameBackground", 1);
            AudioControllerBase.Play("Serena").Loop(true).Start();

            // Release(true) keeps the MUSIC stream. Three seconds later GameBackground still
            // plays, while the looping Serena in FX has stopped.
            AudioControllerBase.Release(true);
            Driver.Run(3f);

            Assert.True(AudioController.IsSoundPlaying("GameBackground", StreamGroup.MUSIC));
            Assert.False(AudioController.IsSoundPlaying("Serena", StreamGroup.FX));

            AudioControllerBase.Play("Serena").Loop(true).Start();
            Driver.Run(0.5f);
            // Release with no argument also stops the music and removes the FX group object, so
            // after one step Find("FX") returns null.
            AudioControllerBase.Release();
            Driver.Step();

            Assert.False(AudioController.IsSoundPlaying("GameBackground", StreamGroup.MUSIC));
            Assert.False(AudioController.IsSoundPlaying("Serena", StreamGroup.FX));
            Assert.Null(Find("FX"));

            // A play after the full release builds a new FX group, and its source is playing at
            // once.
            var started = Sounds(() => AudioController.PlaySound("din"));
            Assert.Equal(("din", "FX"), (started[0].clip, started[0].group));
            Assert.True(started[0].source.isPlaying);
        }

        [Fact]
        public void SoloGroupStopsItsLastSoundForTheNext()
        {
            Reset();
            Driver.LoadScene("AudioSolo", () => { });
            // VOICE holds one sound, so p-2 stops p-1. FX lets din and victory play together, and
            // StopSound returns 1 for the single din it stopped.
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
        public void SoundsToggleMutesAllStreamsAndIsRemembered()
        {
            AudioToggle toggle = null;
            TwoRuns(() =>
            {
                // On a new prefs file the Sounds toggle starts off. One tap mutes every value of
                // StreamGroup, and the second run finds the toggle on and MUSIC muted from the
                // saved setting.
                Driver.LoadScene("Settings", () => toggle = SettingsToggle(AudioToggle.Toggles.Sounds));
                Assert.False(toggle.GetComponent<Toggle>().isOn);

                Driver.Tap(toggle.gameObject);

                foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
                    Assert.True(AudioController.GetGroup(group).IsMuted());
            }, () =>
            {
                Driver.LoadScene("Settings", () => toggle = SettingsToggle(AudioToggle.Toggles.Sounds));
                Assert.True(toggle.GetComponent<Toggle>().isOn);
                Assert.True(AudioController.GetGroup(StreamGroup.MUSIC).IsMuted());
            });
        }

        [Fact]
        public void VibrationToggleShowsOnlyWhereAllowedAndSwitchesVibrationOff()
        {
            Reset();
            // With Platform set to WindowsPlayer the Vibro toggle hides itself. After the next
            // Reset the same scene shows it.
            Driver.Platform = RuntimePlatform.WindowsPlayer;
            AudioToggle toggle = null;
            Driver.LoadScene("Settings", () => toggle = SettingsToggle(AudioToggle.Toggles.Vibro));
            Assert.False(toggle.gameObject.activeSelf);

            Reset();
            Driver.LoadScene("Settings", () => toggle = SettingsToggle(AudioToggle.Toggles.Vibro));
            Assert.True(toggle.gameObject.activeSelf);
            Driver.Tap(toggle.gameObject);
            // Tapping the visible Vibro toggle switches vibration off, as Vibration.IsEnabled
            // reports.
            Assert.False(Vibration.IsEnabled());
        }

        [Fact]
        public void ClickPlaysTheClickSoundAndVibrates()
        {
            Reset();
            GameObject button = null;
            Driver.LoadScene("Click", () => button = Ui<ButtonClickSound>("Button").gameObject);
            var started = Sounds(() => Driver.Tap(button));
            Assert.Equal(("Button - Click", "FX"), (started[0].clip, started[0].group));
            // The vibration is checked through a log entry with the text Handheld.Vibrate recorded
            // during the tap.
            Assert.Contains(Logged, l => l.text == "Handheld.Vibrate");
        }
    }
}
