using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// An object tinted by the scene's global colour.
    /// </summary>
    internal interface IColor
    {
        Color colorObject { get; set; }

        void SetColor(Color color);
    }
}
