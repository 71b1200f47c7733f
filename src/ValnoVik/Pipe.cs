/*
 * Describes one kind of pipe piece as serialized data: a type tag, the direction value for each
 * rotation step, and the filled and outline sprites that PipeBase shows.
 */
using System;

using UnityEngine;

namespace ValnoVik
{
    [Serializable]
    internal sealed class Pipe
    {
        public enum Type
        {
            Plug_01,
            Plug_02,
            Plug_03,
            Plug_04,
            Straight_01,
            Straight_02,
            Curve_01,
            Curve_02,
            Curve_03,
            Curve_04,
            Side_01,
            Side_02,
            Side_03,
            Side_04,
            Cross
        }

        [SerializeField]
        Type m_Type;

        /// <summary>
        /// Entry i is the direction reported at rotation position i, and the array length sets how
        /// many rotation positions a placed piece cycles through.
        /// </summary>
        [SerializeField, EnumFlags]
        Direction[] m_PipeDirections; 

        [SerializeField]
        Sprite m_Sprite;

        [SerializeField]
        Sprite m_SpriteOutline;

        public Type type
        {
            get
            {
                return m_Type;
            }
        }

        public Direction[] pipeDirections 
        { 
            get
            {
                return m_PipeDirections;
            }
            // PipeBase reads the length only in SetPipe, so replacing the array later leaves an
            // already placed piece's rotation range unchanged.
            set
            {
                m_PipeDirections = value;
            }
        }

        public Sprite sprite
        {
            get
            {
                return m_Sprite;
            }
        }

        public Sprite spriteOutline 
        { 
            get
            {
                return m_SpriteOutline;
            }
        }
    }
}
