// What the tests share: a fresh world with the host's scenes, objects by name, small UI scenes,
// and the sounds and log lines of a run.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    static class TestKit
    {
        /// <summary>Every sound started since the last Reset: its source, clip name and group object.</summary>
        public static readonly List<(AudioSource source, string clip, string group)> Played = new List<(AudioSource, string, string)>();
        /// <summary>Every line logged since the last Reset.</summary>
        public static readonly List<(LogType type, string text)> Logged = new List<(LogType, string)>();

        static TestKit()
        {
            Driver.SoundStarted += s => Played.Add((s, s.clip.name, s.gameObject.name));
            Driver.Logged += (type, text) => Logged.Add((type, text));
        }

        /// <summary>A fresh world, seeded, with nothing heard or logged yet.</summary>
        public static void Reset(int seed = 0)
        {
            Driver.Reset();
            UnityEngine.Random.InitState(seed);
            Played.Clear();
            Logged.Clear();
        }

        /// <summary>A fresh world with the host's scenes; the scene loaded and, unless told, its first frame run.</summary>
        public static void Load(string scene, int seed = 0, bool step = true)
        {
            Reset(seed);
            Host.SceneRegistry.RegisterAll();
            SceneManager.LoadScene(scene);
            if (step) Driver.Step();
        }

        public static string Active => SceneManager.GetActiveScene().name;
        public static bool Heard(string clip) => Played.Exists(p => p.clip == clip);
        public static GameObject Find(string name) => GameObject.Find(name);
        public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
        public static string Anim(Component spine) => spine.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name;
        public static string Anim(string name) => Anim(Find(name).transform);

        /// <summary>Taps the NextLevel panel's button once it takes taps, after its pop-in.</summary>
        public static void TapNext()
        {
            Driver.Run(1);
            Driver.Tap(Find("NextButton"));
        }

        /// <summary>The sounds started while the action runs.</summary>
        public static List<(AudioSource source, string clip, string group)> Sounds(Action action) => During(Played, action);
        /// <summary>The lines logged while the action runs.</summary>
        public static List<(LogType type, string text)> Logs(Action action) => During(Logged, action);

        static List<T> During<T>(List<T> list, Action action)
        {
            int from = list.Count;
            action();
            return list.GetRange(from, list.Count - from);
        }

        /// <summary>A clickable UI object with the component, under the scene's canvas (made on first use).</summary>
        public static T Ui<T>(string name, float x = 0, float y = 0) where T : Component
        {
            GameObject canvas = GameObject.Find("Canvas") ?? Host.SceneKit.Canvas().gameObject;
            return Host.SceneKit.Clickable<T>(name, canvas.transform, x, y);
        }
    }
}
