using Languages;

namespace OBTAVEL.Localization
{
    /// <summary>
    /// A toggle for one language: on while it is the current language; switching it on sets it.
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
        }
    }
}
