using System;
using System.Collections;

namespace OBTAVEL
{
    /// <summary>
    /// Process for initiating an non-answer background load.
    /// </summary>
    /// <remarks>It unequivocally starts task at <see cref="BackgroundProcess" />. You can interrupt its operation with Abort, and see the result with <see cref="OBTAVEL.LoadableObject.IsDone()" /></remarks>
    [Obsolete("Logic moved to LoadableObject! BackgroundProcess will be removed.")]
	public class BackgroundProcess : IEnumerable
	{
        /// <summary>
        /// Process for initiating an non-answer background task.
        /// </summary>
        /// <param name="loadable">Loadable object instead of coroutine</param>
        /// <remarks>It unequivocally starts task at <see cref="BackgroundProcess" />. You can interrupt its operation with Abort, and see the result with <see cref="OBTAVEL.LoadableObject.IsDone()" /></remarks>
        public BackgroundProcess(LoadableObject loadable) { this.loadable = loadable; }
        /// <summary>
        /// Process for initiating an non-answer background load.
        /// </summary>
        /// <param name="instruction">Enumerator to be executed... You will probably most often want to use this for starting a background task.</param>
        /// <param name="identifier">Loading identifier.</param>
        /// <remarks>It unequivocally starts task at <see cref="BackgroundProcess" />. You can interrupt its operation with Abort, and see the result with <see cref="OBTAVEL.LoadableObject.IsDone()" /></remarks>
		public BackgroundProcess(IEnumerator instruction, string identifier) { loadable = new LoadableObject.LoadableEnumerator(instruction, identifier); }

        /// <summary>
        /// Starts the background load. This is a default action of this constructor (BackgroundProcess instance will be created and started with a single global-action-method call).
        /// </summary>
        /// <returns>The same background process.</returns>
        public BackgroundProcess Start() { loadable.LoadAsync(); return this; }

        /// <summary>
        /// Add this background process to the list of those that will not be interrupted by the SceneLoader when it comes to launching a new scene (all other will be force interrupted). Call this method instead of adding enumerators to PreparingTasks if you want some of your background processes to continue.
        /// </summary>
        /// <returns>The same background process.</returns>
        public BackgroundProcess SetNecessaryAll() { loadable.SetNecessaryAll(); return this; }
        /// <summary>
        /// Add this background process to the list of those that will not be interrupted by the SceneLoader in certain <see cref="OBTAVEL.Scenes" />.
        /// </summary>
        /// <param name="necessary_for_scenes">Includes scenes that need this process to stay active.</param>
        /// <returns>The same background process.</returns>
        public BackgroundProcess SetNecessaryFor(Scenes[] necessary_for_scenes) { loadable.SetNecessaryFor(necessary_for_scenes); return this; }
        /// <summary>
        /// Opposite to <see cref="BackgroundProcess.SetNecessaryAll" />.
        /// </summary>
        /// <returns>The same background process.</returns>
        public BackgroundProcess ClearNecessaryAll() { loadable.ClearNecessaryAll(); return this; }

        /// <summary>
        /// Aborts the background process by identifier. In addition to ordinary initiating a background task, you will need an identifier to abort it. Global identifiers are stored in the <see cref="LoadingIdentifiers" /> static class.
        /// </summary>
        /// <param name="identifier"><see cref="LoadableObject.GetLoadableIdentifier" />. The identifier is taken from here on a identifier-to-identifier basis.</param>
        public static void Abort(string identifier) { LoadableObject.AbortLoad(identifier); }
        /// <summary>
        /// Actually aborts the background process object. 
        /// </summary>
        /// <returns>The same background process.</returns>
        public BackgroundProcess Abort() { loadable.Dispose(); return this; }

        /// <summary>
        /// Loadable object, used in background to do its task.
        /// </summary>
        public readonly LoadableObject loadable;
        /// <summary>
        /// Enumerating this object walks the wrapped loadable, so it can be yielded from a
        /// coroutine.
        /// </summary>
        public IEnumerator GetEnumerator() { return loadable.GetEnumerator(); }
	}
}
