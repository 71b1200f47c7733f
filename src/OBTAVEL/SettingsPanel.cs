namespace OBTAVEL
{
    /// <summary>
    /// The dialogue that holds the settings toggles (AudioToggle); opens and closes as any dialogue.
    /// </summary>
    public class SettingsPanel : DialoguePanel
    {
    }
}
