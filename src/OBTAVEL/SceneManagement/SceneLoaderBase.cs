using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Switches scenes behind a fade, showing the registered offers on the way. Its one object is
    /// created when first needed and kept across scene loads; a world reset that destroys it gets
    /// a new one at the next use.
    /// </summary>
    public class SceneLoaderBase : MonoBehaviour
    {
        /// <summary>
        /// The fade time used when a switch gives none (a negative duration).
        /// </summary>
        private const float default_fade_duration = 0.5f;

        /// <summary>
        /// Load progress from 0 to 1 while a switch loads its scene.
        /// </summary>
        public static event Action<float> OnLoadProgressChange;

        private static readonly List<ISceneOffer> offers = new List<ISceneOffer>();
        private static SceneLoaderBase instance;
        private static string target_scene;

        private CanvasGroup fade;
        private TransitionHandler running;
        /// <summary>
        /// The offers shown for the current scene; each is closed when the scene is left.
        /// </summary>
        private readonly List<ISceneOffer> open_offers = new List<ISceneOffer>();

        internal static SceneLoaderBase Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("SceneLoader", typeof(RectTransform));
                    DontDestroyOnLoad(go);
                    go.AddComponent<Canvas>().sortingOrder = short.MaxValue;
                    go.AddComponent<Image>().color = Color.black;
                    instance = go.AddComponent<SceneLoaderBase>();
                    instance.fade = go.AddComponent<CanvasGroup>();
                    instance.fade.alpha = 0f;
                    instance.fade.blocksRaycasts = false;
                }
                return instance;
            }
        }

        /// <summary>
        /// Creates every class marked [InitializeSceneOffer] and adds it. The engine calls this
        /// before the first scene, and again after each world reset, so the list starts fresh.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void InitializeOffers()
        {
            offers.Clear();
            foreach (Type type in typeof(SceneLoaderBase).Assembly.GetTypes().OrderBy(t => t.FullName))
                if (type.IsDefined(typeof(InitializeSceneOfferAttribute), false))
                    AddOffer((ISceneOffer)Activator.CreateInstance(type));
        }

        /// <summary>
        /// True while a switch or a simulated transition runs.
        /// </summary>
        public static bool IsTransitioning => instance != null && instance.running != null;

        public static string GetCurrentSceneName() => SceneManager.GetActiveScene().name;
        /// <summary>
        /// The scene the latest switch was asked for; it stays the target while an offer's scene
        /// is shown on the way.
        /// </summary>
        public static string GetTargetSceneName() => target_scene;
        public static void SetTargetScene(string scene_name) => target_scene = scene_name;

        public static void AddOffer(ISceneOffer offer) => offers.Add(offer);
        public static void RemoveOffer(ISceneOffer offer) => offers.Remove(offer);
        public static void RemoveOffers<T>() where T : ISceneOffer => offers.RemoveAll(o => o is T);
        public static T FindOffer<T>() where T : ISceneOffer => offers.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Fades out, loads the scene (an offer's scene first, where one can be shown) and fades
        /// in. While a transition runs, another request is ignored and gets the running one.
        /// </summary>
        public static TransitionHandler SwitchToScene(string target_scene_name, TransitionMethod transition_type = TransitionMethod.Fade,
            float fade_duration = -1f, LoadSceneMode scene_load_mode = LoadSceneMode.Single)
        {
            SceneLoaderBase loader = Instance;
            if (loader.running != null)
            {
                Debug.LogWarning("SceneLoader: a transition is running, " + target_scene_name + " is not loaded.");
                return loader.running;
            }

            target_scene = target_scene_name;
            loader.running = new TransitionHandler();
            loader.StartCoroutine(loader.Switch(loader.running, fade_duration, scene_load_mode));
            return loader.running;
        }

        /// <summary>
        /// Fades out, calls on_screen_obscured and then on_interstitial (when not null) while the
        /// screen is covered, and fades back in, loading nothing.
        /// </summary>
        public static TransitionHandler SimulateTransition(Action on_screen_obscured, Action on_interstitial, float override_duration)
        {
            SceneLoaderBase loader = Instance;
            if (loader.running != null)
            {
                Debug.LogWarning("SceneLoader: a transition is running, the simulated one is not started.");
                return loader.running;
            }

            loader.running = new TransitionHandler();
            loader.StartCoroutine(loader.Simulate(loader.running, on_screen_obscured, on_interstitial, override_duration));
            return loader.running;
        }

        private IEnumerator Switch(TransitionHandler handler, float duration, LoadSceneMode mode)
        {
            yield return Fade(1f, duration);

            string current = GetCurrentSceneName();
            foreach (ISceneOffer offer in open_offers)
                offer.OnClose();
            open_offers.Clear();

            string next = target_scene;
            foreach (ISceneOffer offer in offers.ToArray())
            {
                if (offer.OfferScene() != null && offer.CanBeShown(current))
                {
                    offer.OnShow(current);
                    next = offer.OfferScene();
                    open_offers.Add(offer);
                    break;
                }
            }

            LoadableObject.AbortUnnecessary(target_scene);

            AsyncOperation operation = SceneManager.LoadSceneAsync(next, mode);
            while (operation != null && !operation.isDone)
            {
                OnLoadProgressChange?.Invoke(operation.progress);
                yield return null;
            }
            OnLoadProgressChange?.Invoke(1f);

            foreach (ISceneOffer offer in offers.ToArray())
                if (offer.OfferScene() == null && offer.CanBeShown(next))
                {
                    offer.OnShow(next);
                    open_offers.Add(offer);
                }

            yield return Fade(0f, duration);
            running = null;
            handler.isDone = true;
        }

        private IEnumerator Simulate(TransitionHandler handler, Action on_screen_obscured, Action on_interstitial, float duration)
        {
            yield return Fade(1f, duration);
            on_screen_obscured?.Invoke();
            on_interstitial?.Invoke();
            yield return Fade(0f, duration);
            running = null;
            handler.isDone = true;
        }

        /// <summary>
        /// Moves the cover's alpha to the given value over the duration, in real time, so a paused
        /// game still switches. The cover takes the pointer while it shows.
        /// </summary>
        private IEnumerator Fade(float to, float duration)
        {
            if (duration < 0f) duration = default_fade_duration;

            fade.blocksRaycasts = true;
            float from = fade.alpha;
            for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
            {
                fade.alpha = Mathf.Lerp(from, to, t / duration);
                yield return null;
            }
            fade.alpha = to;
            fade.blocksRaycasts = to > 0f;
        }
    }
}
