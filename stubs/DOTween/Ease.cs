// Stand-in for DOTween (DG.Tweening): the ease curves the game uses. Written from what the game calls.
using System;

namespace DG.Tweening
{
    public enum Ease { Linear, OutSine, OutQuad, OutBack }

    internal static class Easing
    {
        const float S = 1.70158f;

        /// <summary>The eased fraction for a time fraction f in 0..1 (Back overshoots outside 0..1).</summary>
        internal static float Evaluate(Ease e, float f)
        {
            switch (e)
            {
                case Ease.OutSine: return MathF.Sin(f * MathF.PI / 2);
                case Ease.OutQuad: return 1 - (1 - f) * (1 - f);
                case Ease.OutBack: { float g = f - 1; return g * g * ((S + 1) * g + S) + 1; }
                default: return f;
            }
        }

    }
}
