/*
 * Writes the localized string for the chosen enum alias into the required sibling Text component,
 * once on enable and again whenever LocalizationManager raises OnLanguageLoaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Languages;

namespace OBTAVEL.Localization
{
    [RequireComponent(typeof(Text)), AddComponentMenu("UI/OBTAVEL/Localized Text Enum Key")]
    public class LanguageText : MonoBehaviour
    {
        public enum AliasNames
        {
            play_btn
        }

        public AliasNames alias;

        void OnEnable()
        {
            Refresh(Language.russian);

            // Paired with the removal in OnDisable, so a disabled object stops receiving language
            // updates.
            LocalizationManager.OnLanguageLoaded += Refresh;
        }

        void OnDisable()
        {
            LocalizationManager.OnLanguageLoaded -= Refresh;
        }

        public void Refresh(Language any_lang = Language.russian)
        {
            GetComponent<Text>().text = LocalizationManager.GetString(alias.ToString());
        }
    }
}
