/*
 * Holds an integer grid coordinate pair that Unity can serialize. Equality compares both
 * coordinates, and addition and subtraction work per axis and return new instances, so a slot
 * never changes after construction.
 */
using System;

using UnityEngine;

namespace ValnoVik
{
    [Serializable]
    internal sealed class CellSlot
    {
        [SerializeField]
        int m_X;

        [SerializeField]
        int m_Y;

        public CellSlot(int x, int y)
        {
            m_X = x;
            m_Y = y;
        }

        public int x { get { return m_X; } }

        public int y { get { return m_Y; } }

        public override string ToString()
        {
            return m_X + ":" + m_Y;
        }

        public override bool Equals(object slotObject)
        {
            // A null argument, or any object that is not a CellSlot, compares unequal.
            CellSlot cellSlot = slotObject as CellSlot;
            if (cellSlot == null)
            {
                return false;
            }

            return m_X == cellSlot.m_X && m_Y == cellSlot.m_Y;
        }

        public override int GetHashCode()
        {
            // Equal slots always hash alike, but mirrored pairs collide too: (2,3) and (3,2) both
            // give 2 ^ 3 = 1.
            return m_X ^ m_Y;
        }

        public bool Equals(CellSlot slot)
        {
            return m_X == slot.m_X && m_Y == slot.m_Y;
        }

        public bool Equals(int x, int y)
        {
            return x == m_X && y == m_Y;
        }

        public static CellSlot operator +(CellSlot c1, CellSlot c2)
        {
            return new CellSlot(c1.x + c2.x, c1.y + c2.y);
        }

        public static CellSlot operator -(CellSlot c1, CellSlot c2)
        {
            return new CellSlot(c1.x - c2.x, c1.y - c2.y);
        }
    }
}
