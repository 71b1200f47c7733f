/*
 * Binds a toggle to one sound or vibration setting, and the toggle's on state means muted or
 * disabled. Awake hides toggles that cannot apply. OnEnable loads the current setting into the
 * toggle, and user changes are written back through OnValueChanged.
 */
using UnityEngine;

namespace OBTAVEL.Audio
{
    [AddComponentMenu("Audio/Audio Toggle", 100)]
    public class AudioToggle : ToggleButton
    {
        public enum Toggles
        {
            Music,
            Sounds,
            Vibro
        }

        public Toggles ToggleType;

        bool listening = false;

        protected override void Awake()
        {
            // Music toggles are always hidden, and Vibro toggles are hidden where Vibration
            // rejects the platform; returning here skips base.Awake.
            if (ToggleType == Toggles.Music || (ToggleType == Toggles.Vibro && !Vibration.IsAllowPlatform(Application.platform)))
            {
                gameObject.SetActive(false);
                return;
            }

            base.Awake();
        }

        void OnEnable()
        {
            SetValues();
        }

        void SetValues()
        {
            // Listening stays false while SetToggle runs, so any change it raises is not written
            // back as a user change.
            listening = false;

            bool isOn = false;

            switch (ToggleType)
            {
                case Toggles.Music:
                    isOn = AudioController.GetGroup(StreamGroup.MUSIC).IsMuted();
                    break;
                case Toggles.Sounds:
                    isOn = AudioController.GetGroup(StreamGroup.FX).IsMuted();
                    break;
                case Toggles.Vibro:
                    isOn = !Vibration.IsEnabled();
                    break;
            }

            SetToggle(isOn);
            listening = true;
        }

        protected override void OnValueChanged(bool param)
        {
            if (!listening)
                return;

            switch (ToggleType)
            {
                case Toggles.Sounds:
                    // This mutes or unmutes all streams, not just the FX group read in SetValues.
                    AudioControllerBase.MuteAllStreams(param);
                    break;

                case Toggles.Vibro:
                    // The value is inverted because on means vibration is off.
                    Vibration.SetEnabled(!param);
                    break;
            }
        }
    }
}
