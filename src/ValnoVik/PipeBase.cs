/*
 * Drives one placed pipe cell on a UI grid: it shows a Pipe's sprites, tracks which of the pipe's
 * direction entries is active, and keeps two-way links to adjacent cells. Rotation is held twice,
 * as a logical index into the pipe's directions and as a quarter-turn count for the transform
 * angle. SetPipe must run before rotating or reading direction, since both depend on the current
 * Pipe and its entry count. Activate marks the cell finished and calls back into the grid.
 */
using System.Collections.Generic;

using OBTAVEL;

using UnityEngine;
using UnityEngine.UI;

namespace ValnoVik
{
    [RequireComponent(typeof(Image))]
    [DisallowMultipleComponent]
    sealed class PipeBase : MonoBehaviour
    {
        public enum PlaceType
        {
            None,
            Base,
            Root
        }

        CellSlot m_Slot;

        Image m_Image;
        Image m_Outline;

        /// <summary>
        /// Number of non-null neighbor entries as of the last InitNeighborsCount call.
        /// </summary>
        int m_NeighborsCount;

        int m_RotationPosition;
        int m_MaxRotationPosition;

        /// <summary>
        /// Quarter turns for the transform, cycling 0 to 3 apart from the logical index: a pipe
        /// with two direction entries alternates 0,1 while this counts 0,1,2,3, so the sprite turns
        /// a full circle.
        /// </summary>
        int m_DisplayedPosition;

        bool m_IsFinished;

        PlaceType m_PlaceType;

        Dictionary<Direction, PipeBase> m_Neighbors = new Dictionary<Direction, PipeBase>();

        Pipe m_CurrentPipe;

        PipeGrid m_Grid;

        public CellSlot slot { get { return m_Slot; } }

        public Image image { get { return m_Image; } }

        public Image outline { get { return m_Outline; } }

        public int neighborsCount { get { return m_NeighborsCount; } }

        public int rotationPosition
        {
            get
            {
                return m_RotationPosition;
            }
            set
            {
                // Wraps both ways: with four entries, setting -1 gives 3 and setting 4 gives 0.
                if (value < 0)
                {
                    m_RotationPosition = m_MaxRotationPosition - 1;
                }
                else if (value >= m_MaxRotationPosition)
                {
                    m_RotationPosition = 0;
                }
                else
                {
                    m_RotationPosition = value;
                }

                // Each assignment advances the visual count by one quarter turn, even when the new
                // index is lower, so only single forward steps keep the angle in line with the
                // index. The transform changes only when InitRotation runs.
                ++displayedPosition;
            }
        }

        public int displayedPosition 
        { 
            get
            {
                return m_DisplayedPosition;
            }

            private set
            {
                if (value < 0)
                {
                    m_DisplayedPosition = 4;
                }
                else if (value >= 4)
                {
                    m_DisplayedPosition = 0;
                }
                else
                {
                    m_DisplayedPosition = value;
                }
            }
        }

        public bool isFinished { get { return m_IsFinished; } }

        public Direction direction { get { return m_CurrentPipe.pipeDirections[m_RotationPosition]; } }

        public PlaceType placeType { get { return m_PlaceType; } }

        public Dictionary<Direction, PipeBase> neighbors { get { return m_Neighbors; } }

        public Pipe currentPipe { get { return m_CurrentPipe; } }

        void Awake()
        {
            m_Image = GetComponent<Image>();
            // The outline Image is expected on the first child transform.
            m_Outline = transform.GetChild(0).GetComponent<Image>();
        }

        void OnEnable()
        {
        }

        public void Init(PipeGrid grid, CellSlot slot, PlaceType type)
        {
            m_Grid = grid;
            m_Slot = slot;
            m_PlaceType = type;
        }

        public void InitNeighborsCount()
        {
            m_NeighborsCount = 0;

            foreach (var neighbor in neighbors)
            {
                if (neighbor.Value != null)
                {
                    m_NeighborsCount++;
                }
            }
        }

        public void InitRotation()
        {
            // Turns the visual count into a z angle; for example, 3 gives 270 degrees.
            transform.eulerAngles = new Vector3(0, 0, displayedPosition * 90f);
        }

        public void RemoveNeighbor(Direction direction, bool unlinkNeighbor = true)
        {
            if (m_Neighbors[direction] != null)
            {
                if (unlinkNeighbor)
                {
                    Direction oppositeDirection = Direction.None;

                    switch (direction)
                    {
                        case Direction.Left:
                        {
                            oppositeDirection = Direction.Right;
                            break;
                        }

                        case Direction.Right:
                        {
                            oppositeDirection = Direction.Left;
                            break;
                        }

                        case Direction.Bottom:
                        {
                            oppositeDirection = Direction.Top;
                            break;
                        }

                        case Direction.Top:
                        {
                            oppositeDirection = Direction.Bottom;
                            break;
                        }
                    }

                    // The neighbor drops its link back with unlinkNeighbor false, which keeps the
                    // call from bouncing back here.
                    m_Neighbors[direction].RemoveNeighbor(oppositeDirection, false);
                }

                m_Neighbors[direction] = null;
            }
        }

        public void RemoveNeighbor(PipeBase pipeBase, bool unlinkNeighbor = true)
        {
            // The keys are copied first so that entries can be set to null without enumerating the
            // dictionary while it changes.
            var keys = new List<Direction>(neighbors.Keys);

            for (int i = 0; i < keys.Count; i++)
            {
                PipeBase target = neighbors[keys[i]];
                if (target != null)
                {
                    if (target == pipeBase)
                    {
                        if (unlinkNeighbor)
                        {
                            neighbors[keys[i]].RemoveNeighbor(this, false);
                        }

                        neighbors[keys[i]] = null;

                        // Only the first matching link is cleared. neighborsCount keeps its old
                        // value until InitNeighborsCount runs again.
                        return;
                    }
                }
            }
        }

        public void SetPipe(Pipe pipe)
        {
            m_Image.sprite = pipe.sprite;
            m_Outline.sprite = pipe.spriteOutline;

            m_CurrentPipe = pipe;
            // The indexes are not reset here, and InitRotation reapplies the kept visual count.
            m_MaxRotationPosition = pipe.pipeDirections.Length;

            InitRotation();
        }

        public void SetRandomRotationPosition(int ignoredValue)
        {
            // Both counters restart at zero so that the forward steps below leave them equal to
            // pos. For example, four entries and pos 2 give index 2 and 180 degrees.
            m_RotationPosition = 0;
            m_DisplayedPosition = 0;

            if (m_MaxRotationPosition > 1)
            {
                int pos = 0;

                // The draw repeats until the result differs from ignoredValue. A value outside 0
                // to m_MaxRotationPosition - 1 excludes nothing.
                do
                {
                    pos = UnityEngine.Random.Range(0, m_MaxRotationPosition);
                }
                while (pos == ignoredValue);

                for (int i = 0; i < pos; i++)
                {
                    rotationPosition++;
                }
            }
            InitRotation();
        }

        public void SetNeighbors(Dictionary<Direction, PipeBase> neighbors)
        {
            // The caller's dictionary object itself is kept, so later changes through either
            // reference show in both.
            m_Neighbors = neighbors;
        }

        public Direction GetDirection(int rotationValue)
        {
            return m_CurrentPipe.pipeDirections[rotationValue];
        }

        public void Activate()
        {
            m_Outline.gameObject.SetActive(false);
            m_Image.color = Color.white;
            m_IsFinished = true;
            // isFinished is already true when the grid's Check runs.
            m_Grid.Check();

            OBTAVEL.AudioController.PlaySound("trubi", OBTAVEL.StreamGroup.FX, 1f, false);
        }
    }
}
