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

        bool active = false;

        protected override void Awake()
        {
            // The Music toggle is always hidden, and Vibro only shows where Vibration allows the
            // platform. base.Awake is skipped when hidden.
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
            // Cleared while SetToggle applies the stored state, so any OnValueChanged it raises is
            // ignored and does not write the setting back.
            active = false;

            bool setActive = false;

            switch (ToggleType)
            {
                case Toggles.Music:
                    setActive = AudioController.GetGroup(StreamGroup.MUSIC).IsMuted();
                    break;
                case Toggles.Sounds:
                    setActive = AudioController.GetGroup(StreamGroup.FX).IsMuted();
                    break;
                case Toggles.Vibro:
                    // A toggle that is on means off here, so the vibration state is inverted.
                    setActive = !Vibration.IsEnabled();
                    break;
            }

            SetToggle(setActive);
            active = true;
        }

        protected override void OnValueChanged(bool param)
        {
            if (!active)
                return;

            switch (ToggleType)
            {
                case Toggles.Sounds:
                    // The state is read from the FX group, but the change mutes every stream.
                    AudioControllerBase.MuteAllStreams(param);
                    break;

                case Toggles.Vibro:
                    Vibration.SetEnabled(!param);
                    break;
            }
        }
    }
}
