using UnityEngine.EventSystems;
using Languages;

namespace OBTAVEL.Localization
{
    /// <summary>
    /// A click switches the game to this button's language.
    /// </summary>
    public class LangButton : PointerClickBase
    {
        public Language language;

        public override void Click(PointerEventData eventData = null)
        {
            LocalizationManager.SetLanguage(language);
        }
    }
}
