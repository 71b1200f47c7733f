/*
 * Loads the forest scene from the registered scenes and records every clip Driver reports
 * starting, to check that a pause shows the pause panel, sets the time scale to zero and holds
 * back the timeline's later sound until the game resumes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The framework through the host's scenes: pause and timeline audio in the forest.
    /// </summary>
    public class FrameworkSceneTests
    {
        [Fact]
        public void PauseInTheForestShowsThePanelAndHoldsTheIntroTimelineUntilResumed()
        {
            Driver.Reset();
            Host.SceneRegistry.RegisterAll();
            var sounds = new List<string>();
            Action<AudioSource> record = source => sounds.Add(source.clip.name);
            // The handler is removed in finally so that later tests don't keep adding to this
            // list.
            Driver.SoundStarted += record;
            try
            {
                SceneManager.LoadScene("GameForestExtinguish");
                Driver.Run(0.5f);
                Assert.Contains("Serena", sounds);

                Driver.Tap(GameObject.Find("PauseButton"));
                Assert.NotNull(GameObject.Find("PausePanel"));
                Assert.Equal(0f, Time.timeScale);
                // Three seconds at time scale zero must not reach Vertolet. After the resume it
                // must start within two seconds.
                Driver.Run(3f);
                Assert.DoesNotContain("Vertolet", sounds);

                Driver.Tap(GameObject.Find("ResumeButton"));
                Assert.Null(GameObject.Find("PausePanel"));
                Assert.True(Driver.RunUntil(() => sounds.Contains("Vertolet"), 2));
            }
            finally
            {
                Driver.SoundStarted -= record;
            }
        }
    }
}
