using System;
using System.Collections;
using System.Collections.Generic;
using OBTAVEL.SceneManagement;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// A load run in the background on SceneLoader's object. A scene switch aborts every running
    /// load that is not necessary for the target scene.
    /// </summary>
    public abstract class LoadableObject : IEnumerable
    {
        private static readonly List<LoadableObject> running = new List<LoadableObject>();

        public readonly string identifier;
        public bool isDone { get; private set; }

        private bool necessary_all;
        private HashSet<string> necessary_for;
        private MonoBehaviour runner;
        private Coroutine routine;

        protected LoadableObject(string identifier)
        {
            this.identifier = identifier;
        }

        protected abstract IEnumerator Load();

        /// <summary>
        /// Starts the load in the background, unless it runs or is done.
        /// </summary>
        public void LoadAsync()
        {
            if (routine != null || isDone) return;

            running.Add(this);
            runner = SceneLoaderBase.Instance;
            Coroutine started = runner.StartCoroutine(Run());
            if (!isDone) routine = started;
        }

        private IEnumerator Run()
        {
            yield return Load();
            isDone = true;
            routine = null;
            running.Remove(this);
        }

        /// <summary>
        /// Stops the load where it is; it is not done.
        /// </summary>
        public void Dispose()
        {
            if (routine != null && runner != null) runner.StopCoroutine(routine);
            routine = null;
            running.Remove(this);
        }

        /// <summary>
        /// Stops every running load with this identifier.
        /// </summary>
        public static void AbortLoad(string identifier)
        {
            foreach (LoadableObject loadable in running.ToArray())
                if (loadable.identifier == identifier)
                    loadable.Dispose();
        }

        internal static void AbortUnnecessary(string target_scene)
        {
            foreach (LoadableObject loadable in running.ToArray())
                if (!loadable.necessary_all && (loadable.necessary_for == null || !loadable.necessary_for.Contains(target_scene)))
                    loadable.Dispose();
        }

        public LoadableObject SetNecessaryAll()
        {
            necessary_all = true;
            return this;
        }

        public LoadableObject ClearNecessaryAll()
        {
            necessary_all = false;
            return this;
        }

        public LoadableObject SetNecessaryFor(HashSet<string> scenes)
        {
            necessary_for = scenes;
            return this;
        }

        /// <summary>
        /// Starts the load if it is not running and waits while it runs, so it can be yielded
        /// from a coroutine.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            LoadAsync();
            while (routine != null)
                yield return null;
        }

        /// <summary>
        /// A load that runs an enumerator.
        /// </summary>
        public class LoadableEnumerator : LoadableObject
        {
            private readonly IEnumerator instruction;

            public LoadableEnumerator(IEnumerator instruction, string identifier)
                : base(identifier)
            {
                this.instruction = instruction;
            }

            protected override IEnumerator Load()
            {
                return instruction;
            }
        }
    }
}
