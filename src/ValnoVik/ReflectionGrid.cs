/*
 * Builds a random light-path puzzle on a grid and decides when it is won. Awake derives the cell
 * size from the rect and Settings, fills the four mirror orientations and indexes the Mirror data
 * by type. Build plans a path of turning cells from a random top-row start, places a MirrorBase
 * tile on each cell, links neighbours and traces the beam. This class holds the line points that
 * the tiles add to. When the beam reaches the End tile travelling in the planned direction, Check
 * calls Won, which plays the battery animation and moves on to the next scene.
 */
#pragma warning disable CS0649

using System;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.Shared;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoVik
{
    internal sealed class ReflectionGrid : MonoBehaviour
    {
        [SerializeField] private GameObject                         m_MirrorBasePrefab      = null;
        [SerializeField] private Transform                          m_Container             = null;
        [SerializeField] private Settings                           m_Settings              = null;
        [SerializeField] private RectTransform                      m_WireImage             = null;
        [SerializeField] private SkeletonAnimation                  m_BattaryAnimaiton      = null;
        /// <summary>
        /// Needs one entry per Mirror.Type. InitMirrors throws on a repeated type, and
        /// InstantiateElements looks up Default, Start and End.
        /// </summary>
        [SerializeField] private Mirror[]                           m_MirrorDatabase        = null;
        private Dictionary<Mirror.Type, Mirror>                     m_MirrorDatabaseLink    = new Dictionary<Mirror.Type, Mirror>();
        /// <summary>
        /// The index is a rotation position, and each entry is the pair of sides that a mirror at
        /// that rotation connects.
        /// </summary>
        private List<Direction>                                     m_Directions            = new List<Direction>();
        /// <summary>
        /// Layout grid used during generation, indexed [x, y]: -1 means free, 0 means crossed by a
        /// segment and 1 means it holds a mirror.
        /// </summary>
        private int[,]                                              m_Matrix                = null;
        private CellSlot[,]                                         m_Mirrors               = null;
        /// <summary>
        /// Planned tiles in path order, with Start first and End last.
        /// </summary>
        private MirrorElement[]                                     m_MirrorElements        = null;
        private MirrorLink                                          m_MirrorsLink           = new MirrorLink();
        private bool                                                m_IsActive              = false;
        /// <summary>
        /// Points of the current beam polyline, in the tiles' anchored coordinates.
        /// </summary>
        private List<Vector2>                                       m_LightLine             = new List<Vector2>();
        [SerializeField] private UnityEngine.UI.Extensions.UILineRenderer m_LineRenderer    = null;
        [SerializeField] private RectTransform                      m_Canvas                = null;
        private RectTransform                                       m_RectTransform         = null;
        private Vector2                                             m_CellSize              = Vector2.zero;
        /// <summary>
        /// Anchored centre of cell (0, 0), the top-left cell. Cell y indices grow downward.
        /// </summary>
        private Vector2                                             m_DefaltCellPosition    = Vector2.zero;

        private CellSlot                                            m_StartPoint            = null;
        private CellSlot                                            m_EndPoint              = null;

        public Settings settings { get { return m_Settings; } }

        public List<Direction> directions { get { return m_Directions; } }

        public MirrorLink mirrorsLink { get { return m_MirrorsLink; } }

        public bool isActive { get { return m_IsActive; } set { m_IsActive = value; } }

        public RectTransform canvas { get { return m_Canvas; } }

        private void Awake()
        {
            InitValues();
            InitDirections();
            InitMirrors();
        }

        private void Update()
        {
        }

        /// <summary>
        /// Each added point rebuilds the renderer's whole point array.
        /// </summary>
        public void AddLine(Vector2 position)
        {
            m_LightLine.Add(position);
            BuildLine();
        }

        public void AddLines(Vector2[] positions)
        {
            m_LightLine.AddRange(positions);
            BuildLine();
        }

        /// <summary>
        /// Doesn't rebuild the renderer, so the old line stays visible until the next AddLine.
        /// </summary>
        public void ClearLine()
        {
            m_LightLine.Clear();
        }

        public void BuildLine()
        {
            // SetAllDirty makes the UI line regenerate its mesh from the new points.
            m_LineRenderer.Points = m_LightLine.ToArray();
            m_LineRenderer.SetAllDirty();
        }

        #region Init

        private void InitValues()
        {
            m_RectTransform = (RectTransform)transform;

            // Width and height in Settings must be above zero. Example: a 600 by 400 rect with 6
            // by 4 cells gives 100 by 100 cells and a top-left centre of (-250, 150).
            m_CellSize = new Vector2(m_RectTransform.rect.width / m_Settings.width, m_RectTransform.rect.height / m_Settings.height);
            m_DefaltCellPosition = new Vector2(-(m_RectTransform.rect.width / 2 - m_CellSize.x / 2), m_RectTransform.rect.height / 2 - m_CellSize.y / 2);
        }

        private void InitDirections()
        {
            // Each entry is the previous pair turned a quarter counterclockwise, matching the +90
            // degree Z step per index that MirrorBase uses for image angles.
            m_Directions.Add(Direction.Top | Direction.Left);
            m_Directions.Add(Direction.Left | Direction.Bottom);
            m_Directions.Add(Direction.Bottom | Direction.Right);
            m_Directions.Add(Direction.Top | Direction.Right);
        }

        private void InitMatrix()
        {
            // Every cell starts at -1 (free).
            m_Matrix = new int[m_Settings.width, m_Settings.height];

            for (int i = 0; i < m_Settings.width; i++)
            {
                for (int j = 0; j < m_Settings.height; j++)
                {
                    m_Matrix[i, j] = -1;
                }
            }
        }

        private void InitMirrors()
        {
            for(int i = 0; i < m_MirrorDatabase.Length; i++)
            {
                m_MirrorDatabaseLink.Add(m_MirrorDatabase[i].mirrorType, m_MirrorDatabase[i]);
            }
        }

        /// <summary>
        /// Start and End can't be turned, so their solved rotation comes from the planned
        /// direction. Because the final drop is always Bottom, the End gets 0.
        /// </summary>
        private void InitEndPoint(ref MirrorElement mirror)
        {
            mirror.resultPosition = GetEndsRotation(mirror.incommingDirection);
        }

        /// <summary>
        /// Runs only after every tile is placed, so each raycast can find its neighbours. It then
        /// traces the beam from Start.
        /// </summary>
        private void InitLightPath()
        {
            for(int i = 0; i < m_MirrorElements.Length; i++)
            {
                m_MirrorsLink[m_MirrorElements[i].slot].InitLightPath();
            }

            m_MirrorsLink[m_StartPoint].InitLight();
        }

        #endregion


        /// <summary>
        /// Destroys the container's children (sparing the line renderer, which lives there too) and
        /// empties the link map. It then plans a path, places, links and lights the tiles, and
        /// moves the wire image onto the End tile.
        /// </summary>
        public void Build()
        {
            foreach (Transform child in m_Container)
            {
                if(child.gameObject != m_LineRenderer.gameObject)
                {
                    Destroy(child.gameObject);
                }
            }

            m_MirrorsLink.Clear();

            m_StartPoint = CreateStartPoint();

            m_MirrorElements = GetMirrorElements(m_StartPoint);

            InstantiateElements(m_MirrorElements);

            InitLightPath();

            m_WireImage.transform.position = m_MirrorsLink[m_MirrorElements[m_MirrorElements.Length - 1].slot].transform.position;
        }

        /// <summary>
        /// Snaps every tile to its solved rotation without a tween and traces again, which lights
        /// the full path and reaches Check.
        /// </summary>
        public void Solve()
        {
            for (int i = 0; i < m_MirrorElements.Length; i++)
            {
                m_MirrorsLink[m_MirrorElements[i].slot].rotationPosition = m_MirrorsLink[m_MirrorElements[i].slot].resultPosition;
                m_MirrorsLink[m_MirrorElements[i].slot].InitRotation();
            }

            m_MirrorsLink[m_StartPoint].InitLight();
            
        }

        public void Check(Direction outgoingDirection)
        {
            // The last element's direction is Bottom, from the forced final drop, so the beam must
            // arrive at End travelling down.
            if(outgoingDirection == m_MirrorElements[m_MirrorElements.Length - 1].incommingDirection)
            {
                Won();
            }
        }

        public void Won()
        {
            // Loops the battery's Active animation on track 0 while the next-level panel is shown.
            // The scene switch waits for the panel's callback.
            m_BattaryAnimaiton.state.SetAnimation(0, "Active", true);

            NextLevel.Show(() =>
            {
                AudioController.Release();

                OBTAVEL.SceneLoader.SwitchToScene(OBTAVEL.Scenes.GameAvalancheExtinguish);
            });
        }

        #region Logic

        private CellSlot CreateStartPoint()
        {
            // A random column from 0 to width - 1 on the top row.
            return new CellSlot(UnityEngine.Random.Range(0, m_Settings.width), 0);
        }

        private void InstantiateElements(MirrorElement[] mirrorElements)
        {
            for (int i = 0; i < mirrorElements.Length; i++)
            {
                Mirror mirror = m_MirrorDatabaseLink[Mirror.Type.Default];

                GameObject mirrorObject = Instantiate(m_MirrorBasePrefab);
                mirrorObject.transform.SetParent(m_Container);
                mirrorObject.transform.localPosition = new Vector3(0, 0, -0.3f);
                mirrorObject.transform.localScale = Vector3.one;

                RectTransform rectTransform = (RectTransform)mirrorObject.transform;

                rectTransform.sizeDelta = m_CellSize;
                // Example: with 100-unit cells and a top-left centre of (-250, 150), slot (2, 3)
                // sits at (-50, -150).
                rectTransform.anchoredPosition = new Vector2(m_DefaltCellPosition.x + m_CellSize.x * mirrorElements[i].slot.x, m_DefaltCellPosition.y - m_CellSize.y * mirrorElements[i].slot.y);

                MirrorBase mirrorBase = mirrorObject.GetComponent<MirrorBase>();

                // The first tile becomes Start, the last becomes End and the rest are Default.
                // Only Start and End get their solved rotation from InitEndPoint.
                if(i == 0)
                {
                    mirror = m_MirrorDatabaseLink[Mirror.Type.Start];
                    InitEndPoint(ref mirrorElements[i]);
                }else if(i == mirrorElements.Length - 1)
                {
                    mirror = m_MirrorDatabaseLink[Mirror.Type.End];
                    InitEndPoint(ref mirrorElements[i]);
                }

                mirrorBase.Init(mirrorElements[i].slot, this, mirrorElements[i].resultPosition, m_CellSize, mirror);

                // canOverride is false, so a repeated slot would keep its first tile.
                m_MirrorsLink.Add(mirrorElements[i].slot, mirrorBase, false);
            }
        }

        /// <summary>
        /// Marks the cells strictly between two cells on one row or column as 0 and leaves both
        /// ends untouched. Example: (2, 0) to (2, 3) marks (2, 1) and (2, 2). Mathf.Sign(0) is 1,
        /// so the two cells must differ. GetAllowedPositions never offers the starting cell, and
        /// the final drop is checked before this call.
        /// </summary>
        private void SetPath(CellSlot start, CellSlot end)
        {
            CellSlot slot = end - start;

            int direction = (int)Mathf.Sign(slot.x == 0 ? slot.y : slot.x);
            int current = slot.x == 0 ? start.y + direction : start.x + direction;

            while (current != (slot.x == 0 ? end.y : end.x))
            {
                if (slot.x == 0)
                {
                    m_Matrix[start.x, current] = 0;
                }
                else
                {
                    m_Matrix[current, start.y] = 0;
                }

                current += direction;
            }
        }

        /// <summary>
        /// Adds the candidate cells, plus an AllowedDirection at the farthest candidate, to two
        /// lists at the same index, so one random index picks a matching pair. Nothing is added
        /// when there are no candidates.
        /// </summary>
        private void AddAllowedDirection(ref List<AllowedDirection> allowedDirections, ref List<CellSlot[]> allowedSlot, CellSlot slot, Direction direction)
        {
            var positions = GetAllowedPositions(slot, direction);

            if (!positions.IsNullOrEmpty())
            {
                allowedSlot.Add(positions);

                AllowedDirection allowedDirection = new AllowedDirection(positions[positions.Length - 1], direction);

                if (allowedDirection != null)
                {
                    allowedDirections.Add(allowedDirection);
                }
            }
        }

        /// <summary>
        /// Retries whole layouts from scratch until one places all mapElements segments. There is
        /// no attempt limit, so Settings must allow such a path. Each step turns perpendicular to
        /// the one before. The seed direction Right from a top-row start leaves only Bottom for the
        /// first segment. The result holds mapElements + 1 cells.
        /// </summary>
        private MirrorElement[] GetMirrorElements(CellSlot start)
        {
            List<MirrorElement> mirrorElements = null;

            bool isComplete = false;

            do
            {
                isComplete = true;

                InitMatrix();

                m_Matrix[start.x, start.y] = 1;

                mirrorElements = new List<MirrorElement>();

                // Start's direction and solved rotation are overwritten later, in the loop and by
                // InitEndPoint.
                mirrorElements.Add(new MirrorElement(start, 0, Direction.Bottom));

                AllowedDirection startDirection = new AllowedDirection(start, Direction.Right);

                for (int i = 0; i < m_Settings.mapElements; i++)
                {
                    CellSlot[] allowedSlots = null;

                    var allowedDirection = GetAllowedDirection(startDirection.allowedPosition, startDirection.direction, ref allowedSlots);

                    if (allowedDirection != null)
                    {
                        var position = GetRandomPosition(allowedSlots);

                        if (i == m_Settings.mapElements - 1)
                        {
                            // The final segment always drops to the bottom row, in the column of
                            // the chosen direction's farthest cell.
                            allowedDirection = new AllowedDirection(new CellSlot(allowedDirection.allowedPosition.x, m_Settings.height - 1), Direction.Bottom);
                            position = allowedDirection.allowedPosition;

                            // A zero-length final segment would put End on the previous mirror, and
                            // the drop must reach a free bottom cell past no mirror, so otherwise the
                            // attempt is restarted.
                            if(startDirection.allowedPosition.x == position.x && startDirection.allowedPosition.y == position.y
                                || Array.IndexOf(GetAllowedPositions(startDirection.allowedPosition, Direction.Bottom), position) == -1)
                            {
                                isComplete = false;
                                break;
                            }
                        }

                        SetPath(startDirection.allowedPosition, position);

                        m_Matrix[position.x, position.y] = 1;

                        // The solved rotation is the pair made of the side light enters from and
                        // the side it leaves by. Example: arriving while travelling Right means
                        // entering from Left, and leaving by Bottom gives Left | Bottom, index 1.
                        mirrorElements[i].resultPosition = GetDirectionId(GetIncommingDirection(startDirection.direction) | allowedDirection.direction);
                        // This element's direction becomes its outgoing one. The new element
                        // records its arrival direction, which stays in place for the last cell.
                        mirrorElements[i].incommingDirection = allowedDirection.direction;

                        mirrorElements.Add(new MirrorElement(position, -1, allowedDirection.direction));
                        // The next step turns from the cell just placed, not from the farthest
                        // candidate.
                        startDirection = allowedDirection;
                        startDirection.allowedPosition = position;
                    }
                    else
                    {
                        isComplete = false;
                        break;
                    }
                }
            }
            while (isComplete == false);

            return mirrorElements.ToArray();
        }

        /// <summary>
        /// Removes the entry side from the rotation's pair. If the entry side isn't in the pair,
        /// the mask is unchanged and None is returned, so the beam is blocked.
        /// </summary>
        public Direction GetLightDirection(int rotationPosition, Direction incommingDirection)
        {
            if (m_Directions[rotationPosition] != (m_Directions[rotationPosition] & ~incommingDirection))
            {
                return m_Directions[rotationPosition] & ~incommingDirection;
            }

            return Direction.None;
        }

        /// <summary>
        /// Maps a travel direction to the side it enters the next cell from. Anything other than a
        /// single side gives None.
        /// </summary>
        public Direction GetIncommingDirection(Direction outgoingDirection)
        {
            switch (outgoingDirection)
            {
                case Direction.Left:
                    return Direction.Right;
                case Direction.Right:
                    return Direction.Left;
                case Direction.Top:
                    return Direction.Bottom;
                case Direction.Bottom:
                    return Direction.Top;
            }

            return Direction.None;
        }

        private CellSlot GetRandomPosition(CellSlot[] allowedSlots)
        {
            // Unity's integer Random.Range excludes its upper bound, so any candidate cell may be
            // picked.
            return allowedSlots[UnityEngine.Random.Range(0, allowedSlots.Length)];
        }

        /// <summary>
        /// Offers only the two directions perpendicular to the last travel direction. Returns null
        /// when neither has a candidate cell, which makes the caller restart the layout.
        /// </summary>
        private AllowedDirection GetAllowedDirection(CellSlot slot, Direction insertDirection, ref CellSlot[] allowedSlots)
        {
            List<AllowedDirection> allowedDirections = new List<AllowedDirection>();
            List<CellSlot[]> allowedSlot = new List<CellSlot[]>();

            switch (insertDirection)
            {
                case Direction.Top:
                    AddAllowedDirection(ref allowedDirections, ref allowedSlot, slot, Direction.Right);
                    AddAllowedDirection(ref allowedDirections, ref allowedSlot, slot, Direction.Left);
                    break;
                case Direction.Bottom:
                    AddAllowedDirection(ref allowedDirections, ref allowedSlot, slot, Direction.Right);
                    AddAllowedDirection(ref allowedDirections, ref allowedSlot, slot, Direction.Left);
                    break;
                case Direction.Left:
                    AddAllowedDirection(ref allowedDirections, ref allowedSlot, slot, Direction.Top);
                    AddAllowedDirection(ref allowedDirections, ref allowedSlot, slot, Direction.Bottom);
                    break;
                case Direction.Right:
                    AddAllowedDirection(ref allowedDirections, ref allowedSlot, slot, Direction.Top);
                    AddAllowedDirection(ref allowedDirections, ref allowedSlot, slot, Direction.Bottom);
                    break;
            }

            int random = 0;

            if(allowedDirections.Count == 0)
            {
                //Can't get direction
                return null;
            }
            else if(allowedDirections.Count > 1)
            {
                random = UnityEngine.Random.Range(0, allowedDirections.Count);
            }

            allowedSlots = allowedSlot[random];

            return allowedDirections[random];
        }

        /// <summary>
        /// Rotation that makes a fixed Start or End face the given direction, or -1 for anything
        /// else.
        /// </summary>
        private int GetEndsRotation(Direction incommingDirection)
        {
            switch (incommingDirection)
            {
                case Direction.Bottom:
                    return 0;
                case Direction.Right:
                    return 1;
                case Direction.Top:
                    return 2;
                case Direction.Left:
                    return 3;
            }

            return -1;
        }

        /// <summary>
        /// Scans outward from slot, not counting slot itself. The comparison with Direction.None's
        /// integer value decides which marks the scan may pass, and the first other mark ends it.
        /// Cells marked 0 that pass are skipped and never offered, so a mirror doesn't land on an
        /// existing segment.
        /// </summary>
        private CellSlot[] GetAllowedPositions(CellSlot slot, Direction direction)
        {
            List<CellSlot> positions = new List<CellSlot>();

            switch (direction)
            {
                case Direction.Left:

                    if (slot.x > 0)
                    {
                        for (int i = slot.x - 1; i >= 0; i--)
                        {
                            if (m_Matrix[i, slot.y] <= (int)Direction.None)
                            {
                                if(m_Matrix[i, slot.y] != 0)
                                {
                                    positions.Add(new CellSlot(i, slot.y));
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    break;
                case Direction.Right:

                    if (slot.x < m_Settings.width)
                    {
                        for (int i = slot.x + 1; i < m_Settings.width; i++)
                        {
                            if (m_Matrix[i, slot.y] <= (int)Direction.None)
                            {
                                if (m_Matrix[i, slot.y] != 0)
                                {
                                    positions.Add(new CellSlot(i, slot.y));
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    break;
                case Direction.Top:

                    if (slot.y > 0)
                    {
                        for (int i = slot.y - 1; i >= 0; i--)
                        {
                            if (m_Matrix[slot.x, i] <= (int)Direction.None)
                            {
                                if (m_Matrix[slot.x, i] != 0)
                                {
                                    positions.Add(new CellSlot(slot.x, i));
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    break;
                case Direction.Bottom:

                    if (slot.y < m_Settings.height)
                    {
                        for (int i = slot.y + 1; i < m_Settings.height; i++)
                        {
                            if (m_Matrix[slot.x, i] <= (int)Direction.None)
                            {
                                if (m_Matrix[slot.x, i] != 0)
                                {
                                    positions.Add(new CellSlot(slot.x, i));
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    break;
            }

            return positions.ToArray();
        }

        /// <summary>
        /// Index of the exact pair in m_Directions, or -1. A straight pass such as Left | Right has
        /// no index.
        /// </summary>
        private int GetDirectionId(Direction direction)
        {
            for (int i = 0; i < m_Directions.Count; i++)
            {
                if (m_Directions[i].Equals(direction))
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        [System.Serializable]
        private class MirrorElement
        {
            private CellSlot            m_Slot              = null;
            private int                 m_ResultPosition    = 0;
            private Direction           m_IncommingDirection    = Direction.None;

            public MirrorElement(CellSlot slot, int resultPosition, Direction incommingDirection)
            {
                m_Slot = slot;
                m_ResultPosition = resultPosition;
                m_IncommingDirection = incommingDirection;
            }

            public CellSlot slot { get { return m_Slot; } }

            public int resultPosition { get { return m_ResultPosition; } set { m_ResultPosition = value; } }

            public Direction incommingDirection { get { return m_IncommingDirection; } set { m_IncommingDirection = value; } }
        }

        /// <summary>
        /// Maps slots to placed tiles, and both indexers return null on a miss. Lookups with a new
        /// CellSlot find a tile only through CellSlot's own equality and hash.
        /// </summary>
        public class MirrorLink
        {
            private Dictionary<CellSlot, MirrorBase> m_MirrorLink = new Dictionary<CellSlot, MirrorBase>();


            public Dictionary<CellSlot, MirrorBase> mirrors { get { return m_MirrorLink; } }

            public MirrorBase this[CellSlot slot]
            {
                get
                {
                    if (m_MirrorLink.ContainsKey(slot))
                    {
                        return m_MirrorLink[slot];
                    }

                    return null;
                }
            }

            public MirrorBase this[int x, int y]
            {
                get
                {
                    CellSlot slot = new CellSlot(x, y);

                    if (m_MirrorLink.ContainsKey(slot))
                    {
                        return m_MirrorLink[slot];
                    }

                    return null;
                }
            }

            /// <summary>
            /// An existing slot keeps its tile unless canOverride is true.
            /// </summary>
            public void Add(CellSlot slot, MirrorBase mirror, bool canOverride = false)
            {
                if (!m_MirrorLink.ContainsKey(slot))
                {
                    m_MirrorLink.Add(slot, mirror);
                }
                else if (canOverride)
                {
                    m_MirrorLink[slot] = mirror;
                }
            }

            public void Clear()
            {
                m_MirrorLink.Clear();
            }
        }

        [System.Serializable]
        public class Settings
        {
            [SerializeField] private int     m_Width         = 0;
            [SerializeField] private int     m_Height        = 0;
            /// <summary>
            /// Number of path segments; a built path has this many tiles plus one.
            /// </summary>
            [SerializeField] private int     m_MapElements   = 0;
            [SerializeField] private float   m_RotationSpeed = 0.0f;

            public int width { get { return m_Width; } }

            public int height { get { return m_Height; } }

            public int mapElements { get { return m_MapElements; } }

            public float rotationSpeed { get { return m_RotationSpeed; } }
        }

        /// <summary>
        /// A travel direction with a cell. The cell starts as the farthest candidate along that
        /// direction and is later reassigned to the chosen cell.
        /// </summary>
        private class AllowedDirection
        {
            private Direction     m_Direction                 = Direction.None;
            private CellSlot     m_AllowedPosition               = default(CellSlot);

            public AllowedDirection(CellSlot slot, Direction direction)
            {
                m_AllowedPosition = slot;
                m_Direction = direction;
            }

            public Direction direction { get { return m_Direction; } }

            public CellSlot allowedPosition { get { return m_AllowedPosition; } set { m_AllowedPosition = value; } }
        }
    }
}
