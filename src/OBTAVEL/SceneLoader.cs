using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using OBTAVEL;
using OBTAVEL.SceneManagement;
using OBTAVEL.ADS;

namespace OBTAVEL
{
    /// <summary>
    /// MonoBehaviour that helps with making non-destructive screen transitions.
    /// </summary>
    public class SceneLoader : SceneLoaderBase
    {
        // *** Delegates ***
        public delegate void OnSceneLoadedDelegate(Scenes from, Scenes to);

        /// <summary>
        /// Backing delegate for OnSceneLoaded. The activeSceneChanged hook is attached only while
        /// this has subscribers.
        /// </summary>
        private static OnSceneLoadedDelegate onSceneLoaded;

        [System.Obsolete("Better use SceneManager.activeSceneChanged event instead")]
        public static event OnSceneLoadedDelegate OnSceneLoaded
        {
            // The first subscriber attaches the SceneManager hook, and removing the last one
            // detaches it, so the static handler is never registered twice.
            add
            {
                if (onSceneLoaded == null)
                {
                    SceneManager.activeSceneChanged += SceneLoadedReady;
                }
                onSceneLoaded += value;
            }
            remove
            {
                onSceneLoaded -= value;
                if (onSceneLoaded == null)
                {
                    SceneManager.activeSceneChanged -= SceneLoadedReady;
                }
            }
        }
        [System.Obsolete("Better use SceneManager.activeSceneChanged event instead")]
        private static void SceneLoadedReady(Scene last, Scene next)
        {
            // Scene names with no matching Scenes value are reported as Scenes.None.
            if (onSceneLoaded != null)
                onSceneLoaded(last.name.ToEnum<Scenes>(Scenes.None), next.name.ToEnum<Scenes>(Scenes.None));
        }

        /// <summary>
        /// Getter for the name of currently loaded scene.
        /// </summary>
        public static Scenes GetCurrentScene() => GetCurrentSceneName().ToEnum<Scenes>(Scenes.None);
        /// <summary>
        /// Scenes.None is the fallback when the target name does not convert.
        /// </summary>
        public static Scenes GetTargetScene() => GetTargetSceneName().ToEnum<Scenes>(Scenes.None);

        /// <summary>
        /// Override target scene with name 
        /// </summary>
        public static void SetTargetScene(Scenes scene) => SetTargetScene(scene.ToString());
        
        /// <summary>
        /// This static method takes a scene name and invokes a scene transition with an optional fading effect and an 
        /// optional scene-loading advanced configuration.
        /// </summary>
        public static TransitionHandler SwitchToScene(Scenes target_scene, TransitionMethod transition_type = TransitionMethod.Fade,
            float fade_duration = -1f, LoadSceneMode scene_load_mode = LoadSceneMode.Single)
        {
            // Scenes.None cannot be loaded, so this returns null with no transition; callers that
            // use the handler must check for null.
            if (target_scene == Scenes.None)
            {
                Debug.LogError("SceneLoader: Switch to None scene is impossible!");
                return null;
            }
            return SwitchToScene(target_scene.ToString(), transition_type, fade_duration, scene_load_mode);
        }

        /// <summary>
        /// Special built-in method to simulate fade effect without actually loading a scene,
        /// Call a delegate in the middle of fade animation.
        /// </summary>
        public static TransitionHandler SimulateTransition(Action on_screen_obscured, bool show_ads = true, float override_duration = -1f)
        {
            // The cast gives the conditional a delegate type, since a method group and null have
            // no common type. With show_ads false, no interstitial callback is passed.
            return SimulateTransition(on_screen_obscured, show_ads ? ManagerGoogle.ShowInterstitial : (Action)null, override_duration);
        }


        /// <summary>
        /// A null or UNSPECIFIED argument leaves that setting unspecified. Does nothing if no
        /// SmallBannerLifecycle receiver is found.
        /// </summary>
        public static void OverrideBannerSettings(bool? visible = null, AdPosition pos = AdPosition.UNSPECIFIED, AdSize size = null)
        {
            var banner = ServiceFade.FindReceiver<SmallBannerLifecycle>();
            if (banner != null) banner.OverrideSettings(visible, pos, size);
        }

        /// <summary>
        /// Same rules as OverrideBannerSettings, applied to the NativeBannerLifecycle receiver.
        /// </summary>
        public static void OverrideNativeSettings(bool? visible = null, AdPosition pos = AdPosition.UNSPECIFIED, AdSize size = null)
        {
            var banner = ServiceFade.FindReceiver<NativeBannerLifecycle>();
            if (banner != null) banner.OverrideSettings(visible, pos, size);
        }
    }
}
