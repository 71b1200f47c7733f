namespace IxlaLia
{
        /// <summary>
        /// Clip names of the finger's skeleton that the primitives play.
        /// </summary>
        public static class FingerAnimations
        {
                /// <summary>
                /// No clip: nothing is queued.
                /// </summary>
                public const string None = "";
                public const string Tap = "Tap";
                public const string Tap_Down = "Tap_Down";
                public const string Tap_Down_Idle = "Tap_Down_Idle";
                public const string Tap_Up = "Tap_Up";
                public const string Double_Tap = "Double_Tap";
                public const string Shake = "Shake";
                public const string Wipe = "Wipe";
        }
}
