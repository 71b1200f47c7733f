/*
 * Serializable data that pairs a mirror role (Default, Start or End) with its sprite.
 * ReflectionGrid indexes these entries by type to choose the sprite for each placed tile.
 */
using UnityEngine;

namespace ValnoVik
{
    [System.Serializable]
    internal sealed class Mirror
    {
        [SerializeField] private Type m_MirrorType = Type.Default;
        [SerializeField] private Sprite m_Sprite = null;

        public Type mirrorType { get { return m_MirrorType; } }

        public Sprite sprite { get { return m_Sprite; } }

        public enum Type
        {
            Default,
            Start,
            End
        }
    }
}
