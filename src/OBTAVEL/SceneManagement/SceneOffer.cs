using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// An offer shown after the scenes of its list, at most once per Interval seconds (real time).
    /// </summary>
    public abstract class SceneOffer : ISceneOffer
    {
        private float last_shown = float.NegativeInfinity;

        public abstract HashSet<string> ScenesList();

        public virtual string OfferScene()
        {
            return null;
        }

        public virtual float Interval(string current_scene)
        {
            return 0f;
        }

        public virtual bool CanBeShown(string current_scene)
        {
            return ScenesList().Contains(current_scene) && IntervalPassed(current_scene);
        }

        protected bool IntervalPassed(string current_scene)
        {
            return Time.realtimeSinceStartup - last_shown >= Interval(current_scene);
        }

        public virtual OfferReply OnShow(string current_scene)
        {
            last_shown = Time.realtimeSinceStartup;
            return OfferReply.Proceed;
        }

        public virtual OfferReply OnClose()
        {
            return OfferReply.Proceed;
        }
    }

    /// <summary>
    /// The home ads scene: shown when forced, once per forcing.
    /// </summary>
    public abstract class HomeAdsBaseOffer : SceneOffer
    {
        public bool is_force_show;

        protected HomeAdsBaseOffer(bool is_force_show)
        {
            this.is_force_show = is_force_show;
        }

        public override bool CanBeShown(string current_scene)
        {
            return is_force_show || base.CanBeShown(current_scene);
        }

        public override OfferReply OnShow(string current_scene)
        {
            is_force_show = false;
            return base.OnShow(current_scene);
        }
    }

    /// <summary>
    /// The purchase dialogue scene, after the scenes of the list.
    /// </summary>
    public abstract class PurchaseBaseOffer : SceneOffer
    {
    }

    /// <summary>
    /// The rate-me scene, after the scenes of the list.
    /// </summary>
    public abstract class RataMeBaseOffer : SceneOffer
    {
    }

    /// <summary>
    /// Keeps the screen awake while a scene of the list is shown.
    /// </summary>
    public abstract class SleeplessSceneBaseOffer : SceneOffer
    {
        public override OfferReply OnShow(string current_scene)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            return base.OnShow(current_scene);
        }

        public override OfferReply OnClose()
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            return base.OnClose();
        }
    }
}
