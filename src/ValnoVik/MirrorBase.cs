/*
 * A grid tile that players turn in quarter steps and that passes a light beam on to neighbouring
 * tiles. ReflectionGrid first calls Init on every tile. It then calls InitLightPath once all tiles
 * exist, so raycasts can record the nearest tile on each side, and finally calls InitLight on the
 * Start tile. InitLight walks the chain recursively through SetLine. Each tile picks its exit side
 * from its rotation and entry side and adds a point to the grid's line, until the beam reaches an
 * End tile, leaves the grid or is blocked. Every click traces the whole beam again from the static
 * Start tile.
 */
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ValnoVik
{
    [RequireComponent(typeof(BoxCollider2D))]
    internal sealed class MirrorBase : MonoBehaviour, IPointerDownHandler
    {
        /// <summary>
        /// Child image that holds the sprite and the visible rotation. This code rotates only the
        /// image, so the root's right and up vectors stay aligned with the grid for the raycasts.
        /// </summary>
        [SerializeField] private Image m_Image = null;

        /// <summary>
        /// Nearest tagged tile in each of the four directions, filled by InitLightPath. A side with
        /// no tile has no key.
        /// </summary>
        private Dictionary<Direction, MirrorBase>   m_AllowedDirections     = new Dictionary<Direction, MirrorBase>();
        private CellSlot                            m_Slot                  = null;
        /// <summary>
        /// Current quarter-turn index from 0 to 3. It indexes the grid's direction pairs and maps
        /// to 90 degrees per step.
        /// </summary>
        private int                                 m_RotationPosition      = 0;
        /// <summary>
        /// Rotation index that solves the puzzle, as planned by the grid's path generator.
        /// </summary>
        private int                                 m_ResultPosition        = 0;
        /// <summary>
        /// Side through which light enters this tile, written by the previous tile before this one
        /// traces onward.
        /// </summary>
        private Direction                           m_IncommingDirection    = Direction.None;
        /// <summary>
        /// Next tile in the lit chain. A non-null value means this tile already passes light on in
        /// the current trace.
        /// </summary>
        private MirrorBase                          m_NextMirror            = null;
        private bool                                m_IncommingLight        = false;
        private ReflectionGrid                      m_Grid                  = null;
        private BoxCollider2D                       m_Collider              = null;
        private RectTransform                       m_RectTransform         = null;
        private Mirror                              m_CurrentMirror         = null;
        private bool                                m_IsBusy                = false;

        /// <summary>
        /// Shared by every instance. The most recent Start tile passed to Init becomes the origin
        /// for every re-trace after a click.
        /// </summary>
        private static MirrorBase                   m_StartMirror           = null;

        public CellSlot slot { get { return m_Slot; } }

        /// <summary>
        /// Out-of-range values wrap to the far end instead of being clamped: -1 becomes 3 and 4
        /// becomes 0, so incrementing from 3 returns to 0. Any value of 4 or more becomes 0.
        /// </summary>
        public int rotationPosition
        {
            get
            {
                return m_RotationPosition;
            }
            set
            {
                if (value < 0)
                {
                    m_RotationPosition = 3;
                }
                else if (value >= 4)
                {
                    m_RotationPosition = 0;
                }
                else
                {
                    m_RotationPosition = value;
                }
            }
        }

        public int resultPosition { get { return m_ResultPosition; } }


        public RectTransform rectTransform { get { return m_RectTransform; } }

        private void Awake()
        {
            m_Collider = GetComponent<BoxCollider2D>();
            m_RectTransform = (RectTransform)transform;
        }

        public bool Check()
        {
            return m_RotationPosition == m_ResultPosition;
        }

        /// <summary>
        /// Must run after Awake, because it writes the collider cached there. Start and End tiles
        /// snap to their solved rotation because clicks can't turn them. Default tiles keep
        /// rotation index 0, and their image angle is left as it is.
        /// </summary>
        public void Init(CellSlot slot, ReflectionGrid grid, int resultPosition, Vector2 size, Mirror mirror)
        {
            m_Slot = slot;
            m_Grid = grid;
            m_ResultPosition = resultPosition;
            m_Collider.size = size;
            m_CurrentMirror = mirror;
            m_Image.sprite = m_CurrentMirror.sprite;

            if (mirror.mirrorType == Mirror.Type.End || mirror.mirrorType == Mirror.Type.Start)
            {
                if(mirror.mirrorType == Mirror.Type.Start)
                {
                    m_StartMirror = this;
                }

                m_RotationPosition = m_ResultPosition;
                InitRotation();
            }
        }


        public void InitRotation()
        {
            // Example: rotation 3 gives a Z angle of 270 degrees.
            m_Image.transform.eulerAngles = new Vector3(0, 0, rotationPosition * 90);
        }

        /// <summary>
        /// Dictionary.Add throws on an existing key, so this can run only once per instance.
        /// ReflectionGrid calls it on new tiles after all of them are placed.
        /// </summary>
        public void InitLightPath()
        {
            Transform mirror = GetAllowedMirror(Direction.Left);

            if (mirror != null)
            {
                m_AllowedDirections.Add(Direction.Left, mirror.GetComponent<MirrorBase>());
            }

            mirror = GetAllowedMirror(Direction.Right);

            if (mirror != null)
            {
                m_AllowedDirections.Add(Direction.Right, mirror.GetComponent<MirrorBase>());
            }

            mirror = GetAllowedMirror(Direction.Top);

            if (mirror != null)
            {
                m_AllowedDirections.Add(Direction.Top, mirror.GetComponent<MirrorBase>());
            }

            mirror = GetAllowedMirror(Direction.Bottom);

            if (mirror != null)
            {
                m_AllowedDirections.Add(Direction.Bottom, mirror.GetComponent<MirrorBase>());
            }
        }

        /// <summary>
        /// clear is true only at the trace origin. Recursive calls pass false, so the points build
        /// up into one polyline.
        /// </summary>
        public void InitLight(bool clear = true)
        {
            if(clear)
            {
                m_Grid.ClearLine();
            }


            if(m_CurrentMirror.mirrorType == Mirror.Type.Start)
            {
                if (m_NextMirror != null)
                {
                    // Unlinks the previous beam recursively before tracing again. Without this,
                    // the guard in SetLine would stop the new trace at stale links.
                    ResetLine();
                }

                // The Start tile's own centre is the first point of the line.
                m_Grid.AddLine(m_RectTransform.anchoredPosition);

                // The generator always lays the first segment downward from the Start cell on row
                // 0, which is why Start emits toward Bottom.
                SetLine(GetLightPath(Direction.Bottom), Direction.Bottom);

            }else if(m_CurrentMirror.mirrorType == Mirror.Type.Default)
            {
                if (m_NextMirror != null)
                {
                    ResetLine();
                }


                // Example: rotation 1 pairs Left and Bottom. Light entering from Left leaves by
                // Bottom, while light entering from Top gives Direction.None and is blocked.
                Direction outgoingDirection = m_Grid.GetLightDirection(rotationPosition, m_IncommingDirection);
                MirrorBase mirrorBase = GetLightPath(outgoingDirection);

                // A lit tile moves to the front of its sibling list so it draws beneath later
                // siblings. A blocked tile moves to the end instead.
                if (mirrorBase != null)
                {
                    transform.SetAsFirstSibling();

                    SetLine(mirrorBase, outgoingDirection);
                }
                else if (outgoingDirection != Direction.None)
                {
                    // No tile lies on that side, so the beam runs to a point beyond the canvas
                    // edge.
                    transform.SetAsFirstSibling();

                    SetLine(GetBorderPosition(outgoingDirection));
                }
                else
                {
                    transform.SetAsLastSibling();
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Start and End tiles ignore clicks. m_IsBusy blocks further clicks until the tween
            // finishes.
            if (m_CurrentMirror.mirrorType == Mirror.Type.Default && !m_IsBusy)
            {
                m_IsBusy = true;

                // The index changes at once, but the beam is traced again only when the 0.5 second
                // tween completes.
                rotationPosition++;

                AudioController.PlaySound("Povorot linz");


                m_Image.transform.DORotate(new Vector3(0, 0, rotationPosition * 90), 0.5f).OnComplete(() => 
                {
                    // Traces from the shared Start tile, clearing and rebuilding the whole line,
                    // not just the part after this tile.
                    m_StartMirror.InitLight();

                    m_IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Walks the chain to its end first, then clears each link on the way back.
        /// </summary>
        private void ResetLine()
        {
            if(m_NextMirror != null)
            {
                m_NextMirror.ResetLine();
                m_NextMirror = null;
                m_IncommingLight = false;
            }
        }

        /// <summary>
        /// Adds the neighbour's centre as the next line point. m_NextMirror is set before the
        /// recursive call, so a beam that loops back to a tile already in the chain stops at the
        /// null check instead of recursing forever. An End tile does nothing in InitLight, so the
        /// trace stops there and the grid checks the arrival direction.
        /// </summary>
        private void SetLine(MirrorBase mirrorBase, Direction outgoingDirection)
        {
            m_IncommingLight = true;
            m_Grid.AddLine(mirrorBase.rectTransform.anchoredPosition);

            if (mirrorBase.m_NextMirror == null)
            {
                m_NextMirror = mirrorBase;
                mirrorBase.m_IncommingLight = true;
                // Light that leaves this tile to the Right enters the neighbour from its Left.
                mirrorBase.m_IncommingDirection = m_Grid.GetIncommingDirection(outgoingDirection);
                mirrorBase.InitLight(false);


                if (mirrorBase.m_CurrentMirror.mirrorType == Mirror.Type.End)
                {
                    m_Grid.Check(outgoingDirection);
                }
            }
        }

        private void SetLine(Vector2 position)
        {
            m_Grid.AddLine(position);
        }

        /// <summary>
        /// Returns a point one full canvas size from the origin along the exit axis, keeping this
        /// tile's other coordinate. With a canvas 1080 units high, Bottom gives y = -1080.
        /// </summary>
        private Vector2 GetBorderPosition(Direction direction)
        {
            switch(direction)
            {
                case Direction.Bottom:
                    return new Vector2(m_RectTransform.anchoredPosition.x, -m_Grid.canvas.sizeDelta.y);
                case Direction.Top:
                    return new Vector2(m_RectTransform.anchoredPosition.x, m_Grid.canvas.sizeDelta.y);
                case Direction.Left:
                    return new Vector2(-m_Grid.canvas.sizeDelta.x, m_RectTransform.anchoredPosition.y);
                case Direction.Right:
                    return new Vector2(m_Grid.canvas.sizeDelta.x, m_RectTransform.anchoredPosition.y);
            }

            return transform.position;
        }

        private MirrorBase GetLightPath(Direction direction)
        {
            if (m_AllowedDirections.ContainsKey(direction))
            {
                return m_AllowedDirections[direction];
            }

            return null;
        }

        /// <summary>
        /// Casts 100 world units from this tile's position. Only a first hit tagged Mirror counts,
        /// so any other collider in the way blocks that side.
        /// </summary>
        private Transform GetAllowedMirror(Direction direction)
        {
            RaycastHit2D hit = new RaycastHit2D();

            switch (direction)
            {
                case Direction.Left:
                    hit = Physics2D.Raycast(m_RectTransform.transform.position, -transform.right, 100);
                    break;
                case Direction.Right:
                    hit = Physics2D.Raycast(m_RectTransform.transform.position, transform.right, 100);
                    break;
                case Direction.Top:
                    hit = Physics2D.Raycast(m_RectTransform.transform.position, transform.up, 100);
                    break;
                case Direction.Bottom:
                    hit = Physics2D.Raycast(m_RectTransform.transform.position, -transform.up, 100);
                    break;
            }

            if(hit.collider != null && hit.collider.CompareTag("Mirror"))
            {
                return hit.collider.transform;
            }

            return null;
        }
    }
}
