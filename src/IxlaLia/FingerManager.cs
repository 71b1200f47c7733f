using System.Collections.Generic;
using System.Text.Json;
using Spine.Unity;
using UnityEngine;

namespace IxlaLia
{
        /// <summary>
        /// Loads the finger's skeleton data and makes the finger when a tutorial first needs it.
        /// </summary>
        public static class FingerManager
        {
                /// <summary>
                /// The finger's clips and their lengths in seconds (placeholder art).
                /// </summary>
                const string DataPath = "Finger/finger";

                static SkeletonDataAsset data;
                static Finger finger;

                /// <summary>
                /// Loads the skeleton data once and gives FingerUtils its clip lengths.
                /// </summary>
                public static void Init()
                {
                        if (data != null) return;
                        var clips = JsonSerializer.Deserialize<Dictionary<string, float>>(Resources.Load<TextAsset>(DataPath).text);
                        data = new SkeletonDataAsset();
                        foreach (var clip in clips) data.AddAnimation(clip.Key, clip.Value);
                        FingerUtils.Init(data);
                }

                /// <summary>
                /// The finger of the current scene, made anew after the old one went with its scene.
                /// </summary>
                internal static Finger Finger
                {
                        get
                        {
                                if (finger == null)
                                {
                                        Init();
                                        finger = new GameObject("Finger").AddComponent<Finger>();
                                        finger.SkeletonAnimation.skeletonDataAsset = data;
                                }
                                return finger;
                        }
                }
        }
}
