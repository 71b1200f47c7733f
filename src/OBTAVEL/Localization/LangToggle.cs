using Languages;

namespace OBTAVEL.Localization
{
    /// <summary>
    /// A toggle for one language: on while it is the current language; switching it on sets it,
    /// and the current language's toggle stays on.
    /// </summary>
    public class LangToggle : ToggleButton
    {
        public Language language;

        private void OnEnable()
        {
            Refresh(LocalizationManager.CurrentLanguage);
            LocalizationManager.OnLanguageLoaded += Refresh;
        }

        private void OnDisable()
        {
            LocalizationManager.OnLanguageLoaded -= Refresh;
        }

        private void Refresh(Language current)
        {
            SetToggle(current == language);
        }

        protected override void OnValueChanged(bool param)
        {
            if (param)
                LocalizationManager.SetLanguage(language);
            else
                Refresh(LocalizationManager.CurrentLanguage);
        }
    }
}
