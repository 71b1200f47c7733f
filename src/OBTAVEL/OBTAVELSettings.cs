using OBTAVEL.Linker;

namespace OBTAVEL
{
    /// <summary>
    /// The project's settings.
    /// </summary>
    public static class OBTAVELSettings
    {
        public static readonly OBTAVELSettingsData settings = new ProjectSettingsContainer();
    }

    /// <summary>
    /// The settings' values; the project's type is ProjectSettingsContainer.
    /// </summary>
    public abstract class OBTAVELSettingsData
    {
        /// <summary>The sound a button click plays.</summary>
        public string click_btn_sound = "Button - Click";
    }
}
