namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// Shows or hides a banner and places it for each scene: on every scene switch, and when the
    /// settings are overridden. Subclasses tell per scene whether it shows and where.
    /// </summary>
    public abstract class BannerAdLifecycle : IFadeReceiver
    {
        private bool? override_visible;
        private AdPosition override_position = AdPosition.UNSPECIFIED;
        private AdSize override_size;

        protected virtual bool IsVisibleOnScene(string scene_name)
        {
            return true;
        }

        protected virtual AdPosition GetPositionOnScene(string scene_name)
        {
            return AdPosition.Bottom;
        }

        protected abstract void Show(AdPosition position, AdSize size);
        protected abstract void Hide();

        /// <summary>
        /// Overrides the per-scene settings until the next call; a null or UNSPECIFIED argument
        /// leaves that setting to the scene. Applied at once.
        /// </summary>
        public void OverrideSettings(bool? visible, AdPosition pos, AdSize size)
        {
            override_visible = visible;
            override_position = pos;
            override_size = size;
            OnSceneSwitched(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        public void OnSceneSwitched(string scene_name)
        {
            if (!(override_visible ?? IsVisibleOnScene(scene_name)))
            {
                Hide();
                return;
            }

            AdPosition position = override_position != AdPosition.UNSPECIFIED ? override_position : GetPositionOnScene(scene_name);
            Show(position, override_size ?? AdSize.Banner);
        }
    }
}
