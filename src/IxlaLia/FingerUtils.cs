/*
 * Caches the durations of the finger's Spine animations in static fields, and offers extension
 * helpers that play Spine clips, kill DOTween tweens, and copy or shuffle collections. Init must
 * run once with the finger's skeleton data before any primitive reads the *_ANIM_LENGTH fields,
 * which stay 0 until then. Twist, Wipe and Zoom use those fields as their tween lengths. The copy
 * and shuffle helpers return new collections and leave their input untouched.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace IxlaLia
{
        public static class FingerUtils
        {
        /// <summary>
        /// Duration in seconds that TapNHold substitutes for a negative duration, so a hold with no
        /// given length lasts 1000 seconds.
        /// </summary>
        public static float INFINITY = 1000;
        public static float SWIPE_ANIM_LEENGTH;
        public static float TAP_ANIM_LENGTH;
        public static float TAP_DOWN_ANIM_LENGTH;
        public static float TAP_UP_ANIM_LENGTH;
        public static float SHAKE_ANIM_LENGTH;
        public static float ZOOM_ANIM_LENGTH;
        public static float DOUBLE_TAP_ANIM_LENGTH;
        public static float TWIST_ANIM_LENGTH;
        public static float POINT_ANIM_LENGTH;
        public static float WIPE_ANIM_LENGTH;
        /// <summary>
        /// Only one direction of each directional clip is read (Swipe_Up, Zoom_In, Twist_ClockWise,
        /// Point_Up), so the other directions of a gesture share that length.
        /// </summary>
        public static void Init(Spine.Unity.SkeletonDataAsset finger)
        {
            SWIPE_ANIM_LEENGTH = finger.GetAnimLength("Swipe_Up");
            TAP_ANIM_LENGTH = finger.GetAnimLength("Tap");
            TAP_DOWN_ANIM_LENGTH = finger.GetAnimLength("Tap_Down");
            TAP_UP_ANIM_LENGTH = finger.GetAnimLength("Tap_Up");
            SHAKE_ANIM_LENGTH = finger.GetAnimLength("Shake");
            ZOOM_ANIM_LENGTH = finger.GetAnimLength("Zoom_In");
            DOUBLE_TAP_ANIM_LENGTH = finger.GetAnimLength("Double_Tap");
            TWIST_ANIM_LENGTH = finger.GetAnimLength("Twist_ClockWise");
            POINT_ANIM_LENGTH = finger.GetAnimLength("Point_Up");
            WIPE_ANIM_LENGTH = finger.GetAnimLength("Wipe");
        }

        /// <summary>
        /// The true argument is Spine's quiet flag for loading skeleton data; the named animation's
        /// duration comes back in seconds.
        /// </summary>
        public static float GetAnimLength(this Spine.Unity.SkeletonDataAsset asset,string name)
        {

            if (asset == null) Debug.LogError("Finger Manager Is Not Initialised. Call  \"FingerManager.Init()\" in the main thread once");
            return asset.GetSkeletonData(true).FindAnimation(name).Duration;
        }

        /// <summary>
        /// Can set animations to any finger.
        /// </summary>
        public static void SetSpineAnimation(this Spine.Unity.SkeletonAnimation anim, string clip1, string clip2 = "", bool delay = false, float delayFrom = 0f, float delayTo = 0f, bool loop = false)
        {
            if (anim != null)
            {
                // The delayed call runs with delay turned off and the same loop. The trailing true
                // makes the delay ignore Time.timeScale.
                if (delay) DOVirtual.DelayedCall(Random.Range(delayFrom, delayTo), () => anim.SetSpineAnimation(clip1, clip2, false, 0f, 0f, loop), true);
                else if (clip1 != string.Empty)
                {
                    // clip1 takes the loop flag only when there is no follow-up clip; with a
                    // clip2, clip1 plays once and clip2 is queued after it on track 0 and carries
                    // the loop flag, giving a one-shot start followed by a repeating clip.
                    anim.state.SetAnimation(0, clip1, clip2 == string.Empty ? loop : false);
                    if (clip2 != string.Empty) anim.state.AddAnimation(0, clip2, loop, 0);
                }
            }
            else Debug.Log("SetAnimation: Anim is null");
        }


        public static void KillAndClear(this Tween tween)
        {
                // Does nothing for a null or already inactive tween. Kill() without the complete
                // flag stops the tween where it stands, so its OnComplete callbacks do not fire.
                if (tween != null && tween.IsActive())
                {
                        tween.Kill();
                        tween = null;
                }
        }
        public static void KillAndClear(this Sequence seq)
        {
                // Kill(true) first jumps the sequence to its end state, which fires its
                // OnComplete, and then kills it; the Tween overload above does not complete first.
                if (seq != null && seq.IsActive())
                {
                        seq.Kill(true);
                        seq = null;
                }
        }
        /// <summary>
        /// Shallow copy: elements are assigned as they are, so reference-type elements are shared
        /// with the source.
        /// </summary>
        public static T[] Copy<T>(T[] array)
        {

                T[] t = new T[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                        t[i] = array[i];
                }
                return t;
        }
        public static List<T> Copy<T>(List<T> list)
        {
                List<T> t = new List<T>();
                for (int i = 0; i < list.Count; i++)
                {
                        t.Add(list[i]);
                }
                return t;
        }
        public static Spine.TrackEntry SetAnimationAtRandomFrame(this Spine.AnimationState state, int trackIndex, string animationName, bool loop)
        {
                Spine.TrackEntry animation = state.SetAnimation(trackIndex, animationName, loop);
                // TrackTime is set to a random point in [0, Duration] so objects started together
                // do not animate in step; with an int and a float argument, Random.Range uses its
                // float overload.
                animation.TrackTime = Random.Range(0, animation.Animation.Duration);
                return animation;
        }
        public static List<T> Shuffle<T>(this List<T> list)
        {
                int count = list.Count;
                var final = list.CopyList();

                // Fisher–Yates pass on the copy: the int Random.Range excludes its upper bound, so
                // each pass picks an index in [0, count-1] and swaps it into the last unshuffled
                // slot. With 3 items, slot 2 takes any of 0..2, slot 1 any of 0..1, and slot 0
                // swaps with itself.
                while (count > 0)
                {
                        int random = Random.Range(0, count);
                        T t = final[count - 1];
                        final[count - 1] = final[random];
                        final[random] = t;
                        count--;
                }
                return final;
        }
        /// <summary>
        /// Copy from another list 
        /// </summary>
        public static List<T> CopyList<T>(this List<T> list)
        {
                int count = list.Count;
                List<T> final = new List<T>();
                for (int i = 0; i < count; i++)
                {
                        final.Add(list[i]);
                }
                return final;
        }

        /// <summary>
        /// Copy from another array
        /// </summary>
        public static T[] CopyArray<T>(this T[] array)
        {
                int count = array.Length;
                T[] final = new T[count];
                for (int i = 0; i < count; i++)
                {
                        final[i] = array[i];
                }
                return final;
        }
        public static T[] Shuffle<T>(this T[] array)
        {
                int count = array.Length;
                var final = CopyArray<T>(array);
               

                // Same Fisher–Yates pass as the List overload, run on the copy from CopyArray.
                while (count > 0)
                {
                        int random = Random.Range(0, count);
                        T t = final[count - 1];
                        final[count - 1] = final[random];
                        final[random] = t;
                        count--;
                }
                return final;
        }
    }
}
