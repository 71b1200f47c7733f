/*
 * Obsolete static wrapper whose sound lookup forwards the requested name to
 * LocalizationManager.GetSound.
 */
using UnityEngine;


namespace OBTAVEL.Audio
{
    [System.Obsolete("This logic move to LocalizationManager.")]
    public static class LanguageAudio
    {
        public static AudioClip GetSoundByName(string name, bool multilanguage = true)
        {
            return LocalizationManager.GetSound(name);
        }
    }
}
