/*
 * Builds and runs a pipe-rotation puzzle on a UI grid. Build lays a random shortest path of cells
 * from a start cell to the bottom-right cell and grows root branches off it. It then places one
 * PipeBase object per cell and picks each cell's pipe shape from the neighboring cells it links
 * to. GetSolvedResult records the rotation step at which each shape matches its links, and Solve
 * and SetPipesRandomRotation read that grid back. m_MapLine (cell order) and m_MapLineLink (cell
 * to object) are the state nearly every method shares, so Awake must run before Build, and Build
 * before CheckSelectedPipe, Solve or Check.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// Unity component holding the grid, one per GameObject; InitValues casts its transform to
    /// RectTransform, so it must sit on a UI object whose rect sets the grid's size.
    /// </summary>
    [DisallowMultipleComponent]
    internal class PipeGrid:MonoBehaviour
    {
        /// <summary>
        /// Parent of every cell object; Build destroys its children before each rebuild.
        /// </summary>
        [SerializeField] Transform m_MapContainer;
        /// <summary>
        /// Prefab for one cell; its root needs a PipeBase and a RectTransform.
        /// </summary>
        [SerializeField] GameObject m_MapPrefab;
        /// <summary>
        /// Prefab for the start and end caps, also read as PipeBase.
        /// </summary>
        [SerializeField] GameObject m_MapCapPrefab;

        [Space(10), SerializeField] Settings m_Settings;

        [Header("Pipes"), SerializeField] Pipe[] m_PipesDatabase;
        /// <summary>
        /// Solved rotation step per cell, indexed [x, y] over the whole grid; cells not on the map
        /// stay 0.
        /// </summary>
        int[,] m_MapResult;

        bool m_IsActive;


        /// <summary>
        /// Parent of the pipe-type buttons, emptied and refilled by InitPipesPanel.
        /// </summary>
        [SerializeField] Transform m_PipeButtonsPanel;
        [SerializeField] GameObject m_PipeButtonPrefab;
        [SerializeField] Canvas m_Canvas;
        /// <summary>
        /// When set, Build picks a random border start instead of the bottom-left cell.
        /// </summary>
        [SerializeField] bool m_IsStartRandom;

        bool m_IsDragging;
        Pipe m_DraggingPipe;
        /// <summary>
        /// Two caps made once in InitValues and reused by every Build: index 0 marks the start
        /// cell, index 1 the end cell.
        /// </summary>
        PipeBase[] m_CapObjects;

        RectTransform m_RectTransform;

        Vector2 m_CellSize;
        /// <summary>
        /// Anchored position of the center of cell (0, 0), the top-left one; InstantiateSlot
        /// offsets from it rightward by x and downward by y.
        /// </summary>
        Vector2 m_DefaltCellPosition;
        /// <summary>
        /// Pipe type to index in m_PipesDatabase, filled by InitPipes and read by GetPipe.
        /// </summary>
        Dictionary<Pipe.Type, int> m_PipesLink = new Dictionary<Pipe.Type, int>();
        /// <summary>
        /// Every cell that holds a pipe, in selection order: the path, then each root branch, with
        /// the end cell moved to the very end by SwipePipes.
        /// </summary>
        List<CellSlot> m_MapLine = new List<CellSlot>();
        /// <summary>
        /// Cell to placed PipeBase; a lookup of an empty cell gives null.
        /// </summary>
        PipesLink m_MapLineLink = new PipesLink();

        CellSlot m_StartPoint;
        CellSlot m_EndPoint;


        /// <summary>
        /// Index into m_MapLine of the highlighted cell; stays -1 until Build calls SelectPipe(0).
        /// </summary>
        int m_SelectedPipeId = -1;


        #region Properties 

        public Settings settings { get { return m_Settings; } }

        public Pipe[] pipesDatabase { get { return m_PipesDatabase; } set { m_PipesDatabase = value; } }

        /// <summary>
        /// Null until Build has run.
        /// </summary>
        public int[,] mapResult { get { return m_MapResult; } }

        public bool isActive { get { return m_IsActive; } set { m_IsActive = value; } }

        public Canvas canvas { get { return m_Canvas; } }

        public bool isDragging { get { return m_IsDragging; } set { m_IsDragging = value; } }

        public Pipe draggingPipe { get { return m_DraggingPipe; } set { m_DraggingPipe = value; } }
        #endregion

        /// <summary>
        /// Build reads m_PipesLink, m_CellSize and m_CapObjects, so it must not run before this.
        /// </summary>
        void Awake()
        {
            InitPipes();
            InitValues();
        }

        void Update()
        { 
        }

        void InitValues()
        {
            m_RectTransform = (RectTransform)transform;

            // Example: a 400x300 rect with width 4 and height 3 gives 100x100 cells.
            m_CellSize = new Vector2(m_RectTransform.rect.width / m_Settings.width, m_RectTransform.rect.height / m_Settings.height);
            // With that rect and cell size this gives (-150, 100), the center of the top-left cell
            // when positions are measured from the rect's center.
            m_DefaltCellPosition = new Vector2(-(m_RectTransform.rect.width / 2 - m_CellSize.x / 2), m_RectTransform.rect.height / 2 - m_CellSize.y / 2);
            m_CapObjects = new PipeBase[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject go = Instantiate(m_MapCapPrefab);
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                ((RectTransform)go.transform).sizeDelta = m_CellSize;
                // Caps are children of this object, not of m_MapContainer, so Build's cleanup
                // leaves them alive.
                m_CapObjects[i] = go.GetComponent<PipeBase>();
            }
        }

        /// <summary>
        /// Maps each pipe type to its database index, then writes the opening directions of each
        /// curve, plug, side and straight shape onto the database entries themselves.
        /// Dictionary.Add throws if the database lists a type twice, and GetPipe throws if one of
        /// these types is missing. Cross gets no directions here.
        /// </summary>
        void InitPipes()
        {
            for (int i = 0; i < m_PipesDatabase.Length; i++)
            {
                m_PipesLink.Add(m_PipesDatabase[i].type, i);
            }

            // These openings must agree with the neighbor tests in SetPipes: a cell linked Top and
            // Right gets Curve_01, whose openings are Top | Right.
            GetPipe(Pipe.Type.Curve_01).pipeDirections = new[] { Direction.Top | Direction.Right };
            GetPipe(Pipe.Type.Curve_02).pipeDirections = new[] { Direction.Top | Direction.Left };
            GetPipe(Pipe.Type.Curve_03).pipeDirections = new[] { Direction.Left | Direction.Bottom };
            GetPipe(Pipe.Type.Curve_04).pipeDirections = new[] { Direction.Bottom | Direction.Right };

            GetPipe(Pipe.Type.Plug_01).pipeDirections = new[] { Direction.Top };
            GetPipe(Pipe.Type.Plug_02).pipeDirections = new[] { Direction.Left };
            GetPipe(Pipe.Type.Plug_03).pipeDirections = new[] { Direction.Bottom };
            GetPipe(Pipe.Type.Plug_04).pipeDirections = new[] { Direction.Right };

            GetPipe(Pipe.Type.Side_01).pipeDirections = new[] { Direction.Top | Direction.Left | Direction.Right };
            GetPipe(Pipe.Type.Side_02).pipeDirections = new[] { Direction.Top | Direction.Left | Direction.Bottom };
            GetPipe(Pipe.Type.Side_03).pipeDirections = new[] { Direction.Left | Direction.Bottom | Direction.Right };
            GetPipe(Pipe.Type.Side_04).pipeDirections = new[] { Direction.Top | Direction.Bottom | Direction.Right };

            GetPipe(Pipe.Type.Straight_01).pipeDirections = new[] { Direction.Left | Direction.Right };
            GetPipe(Pipe.Type.Straight_02).pipeDirections = new[] { Direction.Top | Direction.Bottom };
        }

        /// <summary>
        /// Runs after every cell of the current build exists, so each sees all adjacent map cells.
        /// </summary>
        void InitNeighbors(List<CellSlot> slots)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                InitNeighbor(slots[i]);
            }
        }
        /// <summary>
        /// Replaces the cell's neighbor map with a fresh four-direction lookup from GetNeighbors.
        /// </summary>
        void InitNeighbor(CellSlot slot)
        {
            m_MapLineLink[slot].SetNeighbors(GetNeighbors(slot));
        }


        /// <summary>
        /// id indexes m_MapLine, so it must be below its Count; this shows the outline of the new
        /// cell.
        /// </summary>
        void SelectPipe(int id)
        {
            m_SelectedPipeId = id;
            m_MapLineLink[m_MapLine[id]].outline.gameObject.SetActive(true);
        }

        #region INTERFACE METHODS
        /// <summary>
        /// Compares the pressed type with the type SetPipes gave the selected cell. On a match the
        /// cell is activated and the selection moves one step along m_MapLine, staying on the last
        /// cell once reached; a wrong type changes nothing. Before Build, m_SelectedPipeId is -1
        /// and cannot index the list.
        /// </summary>
        public void CheckSelectedPipe(Pipe.Type pipeType)
        {
            if (m_MapLineLink[m_MapLine[m_SelectedPipeId]].currentPipe.type == pipeType)
            {
                m_MapLineLink[m_MapLine[m_SelectedPipeId]].Activate();

                if (m_SelectedPipeId < m_MapLine.Count - 1)
                {
                    SelectPipe(m_SelectedPipeId + 1);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole puzzle. The steps depend on each other in order: cells before
        /// neighbors, neighbor pruning and caps before shapes, shapes before the solved grid and
        /// the button panel.
        /// </summary>
        public void Build()
        {
            m_MapLine = new List<CellSlot>();
            m_MapLineLink.Clear();

            // The end is the bottom-right cell, since y grows downward (see InstantiateSlot).
            m_EndPoint = new CellSlot(m_Settings.width - 1, m_Settings.height - 1);

            if (m_IsStartRandom)
            {
                // GetRandomBorderSlot never returns the end cell passed to it.
                m_StartPoint = GetRandomBorderSlot(m_EndPoint);
            }
            else
            {
                // Fixed start at the bottom-left cell, on the same row as the end.
                m_StartPoint = new CellSlot(0,m_Settings.height - 1);
            }

            // Unity destroys these at the end of the frame; m_MapLineLink is already empty, so
            // InstantiateSlot makes fresh objects.
            foreach (Transform child in m_MapContainer)
            {
                Destroy(child.gameObject);
            }

            // GetPath lists the end cell first and the start second; SwipePipes below moves that
            // first entry to the end of the full list.
            m_MapLine.AddRange(GetPath(m_StartPoint, m_EndPoint));
            InstantiateSlots(m_MapLine, PipeBase.PlaceType.Base);
            List<CellSlot>[] baseRoots = new List<CellSlot>[m_Settings.rootsCount];
            for (int i = 0; i < baseRoots.Length; i++)
            {
                baseRoots[i] = new List<CellSlot>();
                // Each branch grows off the whole current m_MapLine, earlier branches included, so
                // a later branch may start on an earlier root and never enters a listed cell.
                // GetRoots can return no cells, leaving that branch empty.
                baseRoots[i].AddRange(GetRoots(m_MapLine));
                m_MapLine.AddRange(baseRoots[i]);
                InstantiateSlots(baseRoots[i], PipeBase.PlaceType.Root);
            }
            
            // Every map cell, path or root, is linked to every adjacent map cell here; the next
            // loop trims the root cells.
            InitNeighbors(m_MapLine);

            // Cuts each root branch back to its own chain plus at most one link into the path at
            // each end.
            for (int i = 0; i < baseRoots.Length; i++)
            {
                ClearRootNeighbors(baseRoots[i]);
            }

            // Example: path [E, S, a, b] with one root [r] is [E, S, a, b, r] and becomes [S, a,
            // b, r, E].
            SwipePipes(0, m_MapLine.Count - 1);
            // Caps are placed before SetPipes because SetCapPoint writes each cap into its cell's
            // neighbor map, and shapes are chosen from those maps.
            SetStartPoint(m_StartPoint);
            SetEndPoint(m_EndPoint);

            SetPipes(m_MapLine);

            // The solved grid depends on the final shapes, so it comes after SetPipes.
            m_MapResult = GetSolvedResult();

            InitPipesPanel();

            // Index 0 is now the start cell, after the swap above.
            SelectPipe(0);
        }

       /// <summary>
       /// Rebuilds the button panel: one button per distinct pipe type on the map, in m_MapLine
       /// order, then random types not on the map until nine distinct types are shown. If the map
       /// already uses nine or more types, no extra buttons are added.
       /// </summary>
       public void InitPipesPanel()
        {
            foreach (Transform child in m_PipeButtonsPanel)
            {
                Destroy(child.gameObject);
            }
            List<Pipe.Type> mapPipes = new List<Pipe.Type>();
            for (int i = 0; i < m_MapLine.Count; i++)
            {
                if (!mapPipes.Contains(m_MapLineLink[m_MapLine[i]].currentPipe.type))
                {
                    InstantiatePipeButton(m_MapLineLink[m_MapLine[i]].currentPipe);
                    mapPipes.Add(m_MapLineLink[m_MapLine[i]].currentPipe.type);
                }
            }

            // Filler candidates are the database types absent from the map.
            Pipe[] restPipes = Array.FindAll(m_PipesDatabase, x => !mapPipes.Contains(x.type));
            if (restPipes != null)
            {
                // Draws at random and skips types already added, so the loop ends once nine
                // distinct types are listed; that needs the database to hold at least nine types
                // in all.
                while (mapPipes.Count < 9)
                {
                    Pipe p = restPipes[UnityEngine.Random.Range(0, restPipes.Length)];
                    if (!mapPipes.Contains(p.type))
                    {
                        InstantiatePipeButton(p);
                        mapPipes.Add(p.type);
                    }
                }
            }
        }

        /// <summary>
        /// Creates one button and hands it the pipe and this grid; when
        /// CustomExtensions.RandomBool() is true the button moves to the front, mixing map and
        /// filler types in the panel order.
        /// </summary>
        void InstantiatePipeButton(Pipe currentPipe)
        {
            GameObject go = Instantiate(m_PipeButtonPrefab);
            go.transform.SetParent(m_PipeButtonsPanel);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            PipePanelButton pipePanelButton = go.GetComponent<PipePanelButton>();
            pipePanelButton.Init(currentPipe, this);
            if (CustomExtensions.RandomBool())
                pipePanelButton.transform.SetAsFirstSibling();
        }

        /// <summary>
        /// Turns every map cell to its solved rotation by raising rotationPosition one step at a
        /// time until it equals the value in m_MapResult, then lets the cell apply it through
        /// InitRotation.
        /// </summary>
        public void Solve()
        {
            for (int i = 0; i < m_MapLine.Count; i++)
            {
                while (m_MapLineLink[m_MapLine[i]].rotationPosition != m_MapResult[m_MapLine[i].x, m_MapLine[i].y])
                    m_MapLineLink[m_MapLine[i]].rotationPosition++;
                m_MapLineLink[m_MapLine[i]].InitRotation();
            }
        }

        /// <summary>
        /// Calls Won only when every map cell reports isFinished; the first unfinished cell ends
        /// the check.
        /// </summary>
        public void Check()
        {
            for (int i = 0; i < m_MapLine.Count; i++)
            {
                if (!m_MapLineLink[m_MapLine[i]].isFinished)
                    return;
            }
            
            Won();
        }

        public void DisablePipesPanel()
        {
            m_PipeButtonsPanel.gameObject.SetActive(false);
        }

        public void EnabePipesPanel()
        {
            m_PipeButtonsPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Virtual so a subclass can change what winning does; this one hides the panel through the
        /// MiniGameRefillPipes singleton.
        /// </summary>
        public virtual void Won()
        {
            MiniGameRefillPipes.instance.HidePanel();
        }
        #endregion

        #region INTERNAL METHODS

        /// <summary>
        /// Moves one entry and shifts those between; newPosition is read after the removal, so
        /// Count - 1 means the last place.
        /// </summary>
        void SwipePipes(int position,int newPosition)
        {
            var slot = m_MapLine[position];
            m_MapLine.RemoveAt(position);
            m_MapLine.Insert(newPosition, slot);
        }

        void InstantiateSlots(List<CellSlot> map, PipeBase.PlaceType placeType, Color? color = null)
        {
            for (int i = 0; i < map.Count; i++)
            {
                InstantiateSlot(map[i], placeType, color);
            }
        }
        /// <summary>
        /// Creates an object only for a slot not yet in m_MapLineLink, so a slot listed twice gets
        /// one object. Example: with 100x100 cells and the top-left center at (-150, 100), slot (2,
        /// 1) lands at (50, 0). The PipeBase gets its own copy of the slot, and a given color tints
        /// its image.
        /// </summary>
        void InstantiateSlot(CellSlot slot, PipeBase.PlaceType placeType, Color? color = null)
        {
            if (m_MapLineLink[slot] == null)
            {
                GameObject go = Instantiate(m_MapPrefab);
                go.transform.SetParent(m_MapContainer);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                RectTransform rt = ((RectTransform)go.transform);
                rt.sizeDelta = m_CellSize;
                rt.anchoredPosition = new Vector2(m_DefaltCellPosition.x + m_CellSize.x * slot.x, m_DefaltCellPosition.y - m_CellSize.y * slot.y);
                m_MapLineLink.Add(slot, go.GetComponent<PipeBase>());
                m_MapLineLink[slot].Init(this, new CellSlot(slot.x, slot.y), placeType);
                if (color != null)
                    m_MapLineLink[slot].image.color = color.Value;
            }
        }

        /// <summary>
        /// Prunes a root branch's links into path cells (PlaceType.Base). Inner cells of the branch
        /// drop each Base link whose cell is not their previous or next branch cell; the first and
        /// last cells keep the first Base neighbor found and drop the rest. A one-cell branch keeps
        /// all its links, since its first and last entries are the same object. Links between root
        /// cells are left alone.
        /// </summary>
        void ClearRootNeighbors(List<CellSlot> slots)
        {
            if (slots.Count > 0)
            {
                // Counts Base links kept at an end cell; it restarts for every branch cell so each
                // end keeps its own one.
                int equalCount = 0;

                for (int i = 0; i < slots.Count; i++)
                {
                    List<Direction> neighbors = new List<Direction>(m_MapLineLink[slots[i]].neighbors.Keys);
                    CellSlot lastCell = i - 1 >= 0 ? slots[i - 1] : null;
                    CellSlot nextCell = i + 1 < slots.Count ? slots[i + 1] : null;

                    for (int n = 0; n < neighbors.Count; n++)
                    {
                        PipeBase neighbor = m_MapLineLink[slots[i]].neighbors[neighbors[n]];
                        if (neighbor != null && slots[0] != slots[slots.Count - 1] && neighbor.placeType == PipeBase.PlaceType.Base)
                        {
                            if (slots[i] != slots[0] && slots[i] != slots[slots.Count - 1] &&
                                lastCell != null && nextCell != null &&
                                neighbor.slot != lastCell && neighbor.slot != nextCell)
                            {
                                m_MapLineLink[slots[i]].RemoveNeighbor(neighbors[n], true);
                            }
                            else
                            {
                                equalCount++;
                                if (equalCount > 1)
                                    m_MapLineLink[slots[i]].RemoveNeighbor(neighbors[n], true);
                            }
                        }
                    }
                    equalCount = 0;
                }
            }
        }

        /// <summary>
        /// Chooses each cell's shape from which of its four neighbor entries are non-null: one
        /// gives a plug opening that way, two a straight or curve, three a side piece, four a
        /// cross. A count of zero or an unmatched pattern sets nothing. Example: only Bottom and
        /// Left set gives count 2, failing the straight and Top tests, so Curve_03.
        /// </summary>
        void SetPipes(List<CellSlot> slots)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (m_MapLineLink[slots[i]] != null)
                {
                    // The count is refreshed first because ClearRootNeighbors and SetCapPoint
                    // changed the neighbor maps after InitNeighbors.
                    m_MapLineLink[slots[i]].InitNeighborsCount();
                    switch (m_MapLineLink[slots[i]].neighborsCount)
                    {
                        case 1:
                            if (m_MapLineLink[slots[i]].neighbors[Direction.Top] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Plug_01));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Left] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Plug_02));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Bottom] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Plug_03));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Right] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Plug_04));
                            }
                            break;
                        case 2:
                            if (m_MapLineLink[slots[i]].neighbors[Direction.Left] != null && m_MapLineLink[slots[i]].neighbors[Direction.Right] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Straight_01));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Top] != null && m_MapLineLink[slots[i]].neighbors[Direction.Bottom] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Straight_02));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Top] != null && m_MapLineLink[slots[i]].neighbors[Direction.Right] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Curve_01));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Top] != null && m_MapLineLink[slots[i]].neighbors[Direction.Left] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Curve_02));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Bottom] != null && m_MapLineLink[slots[i]].neighbors[Direction.Left] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Curve_03));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Bottom] != null && m_MapLineLink[slots[i]].neighbors[Direction.Right] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Curve_04));
                            }
                            break;
                        case 3:
                            if (m_MapLineLink[slots[i]].neighbors[Direction.Left] != null && m_MapLineLink[slots[i]].neighbors[Direction.Top] != null && m_MapLineLink[slots[i]].neighbors[Direction.Right] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Side_01));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Left] != null && m_MapLineLink[slots[i]].neighbors[Direction.Bottom] != null && m_MapLineLink[slots[i]].neighbors[Direction.Top] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Side_02));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Left] != null && m_MapLineLink[slots[i]].neighbors[Direction.Bottom] != null && m_MapLineLink[slots[i]].neighbors[Direction.Right] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Side_03));
                            }
                            else if (m_MapLineLink[slots[i]].neighbors[Direction.Top] != null && m_MapLineLink[slots[i]].neighbors[Direction.Bottom] != null && m_MapLineLink[slots[i]].neighbors[Direction.Right] != null)
                            {
                                m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Side_04));
                            }
                            break;
                        case 4:
                            m_MapLineLink[slots[i]].SetPipe(GetPipe(Pipe.Type.Cross));
                            break;
                    }
                }
            }
        }

        void SetStartPoint(CellSlot slot)
        {
            SetCapPoint(m_CapObjects[0], slot);
        }
        void SetEndPoint(CellSlot slot)
        {

            SetCapPoint(m_CapObjects[1], slot);
        }
        /// <summary>
        /// Places a cap just outside the grid beside a border cell and records it as that cell's
        /// neighbor on the outer side, so the cell's shape opens toward it. Columns are tested
        /// before rows, so a corner gets a left or right cap: the end cell (width - 1, height - 1)
        /// gets a right cap turned 90 degrees. A cell on no border gets no cap.
        /// </summary>
        void SetCapPoint(PipeBase pipe, CellSlot slot)
        {
            
            PipeBase targetPipe = m_MapLineLink[slot];
            RectTransform rt = pipe.image.rectTransform;
            // Left column: cap one cell width to the left, turned 270 degrees.
            if (slot.x == 0)
            {
                rt.eulerAngles = new Vector3(0, 0, 270);
                rt.anchoredPosition = new Vector2(m_MapLineLink[slot].image.rectTransform.anchoredPosition.x - m_CellSize.x, m_MapLineLink[slot].image.rectTransform.anchoredPosition.y);
                targetPipe.neighbors[Direction.Left] = pipe;
            }
            else if (slot.x == m_Settings.width - 1)
            {
                rt.eulerAngles = new Vector3(0, 0, 90);
                rt.anchoredPosition = new Vector2(m_MapLineLink[slot].image.rectTransform.anchoredPosition.x + m_CellSize.x, m_MapLineLink[slot].image.rectTransform.anchoredPosition.y);
                targetPipe.neighbors[Direction.Right] = pipe;
            }
            else if (slot.y == 0)
            {
                // Top row: anchored y grows upward, so the cap above adds to y.
                rt.eulerAngles = new Vector3(0, 0, 180);
                rt.anchoredPosition = new Vector2(m_MapLineLink[slot].image.rectTransform.anchoredPosition.x, m_MapLineLink[slot].image.rectTransform.anchoredPosition.y + m_CellSize.x);
                targetPipe.neighbors[Direction.Top] = pipe;
            }
            else if (slot.y == m_Settings.height - 1)
            {
                rt.eulerAngles = new Vector3(0, 0, 0);
                rt.anchoredPosition = new Vector2(m_MapLineLink[slot].image.rectTransform.anchoredPosition.x, m_MapLineLink[slot].image.rectTransform.anchoredPosition.y - m_CellSize.x);
                targetPipe.neighbors[Direction.Bottom] = pipe;
            }
        }

        /// <summary>
        /// Gives each cell a random starting rotation, passing its solved rotation to
        /// SetRandomRotationPosition; m_MapResult must come from Build first.
        /// </summary>
        void SetPipesRandomRotation()
        {
            for (int i = 0; i < m_MapLine.Count; i++)
            {
                m_MapLineLink[m_MapLine[i]].SetRandomRotationPosition(m_MapResult[m_MapLine[i].x, m_MapLine[i].y]);
            }
        }

        /// <summary>
        /// Grows one branch by a random walk from a random listed cell through free cells,
        /// returning the cells walked, possibly none.
        /// </summary>
        CellSlot[] GetRoots(List<CellSlot> baseRoots)
        {
            List<CellSlot> branch = new List<CellSlot>();

            // Up to one attempt per listed cell; the first attempt that yields any cells ends the
            // loop.
            for (int i = baseRoots.Count; i > 0; i--)
            {
                CellSlot originSlot = baseRoots[UnityEngine.Random.Range(0, baseRoots.Count - 1)];
                CellSlot[] neighbors = new CellSlot[4];
                CellSlot currentSlot = originSlot;
                for (int j = 0; j < m_Settings.rootsLength; j++)
                {
                    bool isFind = false;

                    // Orthogonal neighbors inside the grid; off-grid ones stay null and are
                    // skipped below.
                    neighbors[0] = currentSlot.x + 1 < m_Settings.width ? new CellSlot(currentSlot.x + 1, currentSlot.y) : null;
                    neighbors[1] = currentSlot.x - 1 >= 0 ? new CellSlot(currentSlot.x - 1, currentSlot.y) : null;
                    neighbors[2] = currentSlot.y + 1 < m_Settings.height ? new CellSlot(currentSlot.x, currentSlot.y + 1) : null;
                    neighbors[3] = currentSlot.y - 1 >= 0 ? new CellSlot(currentSlot.x, currentSlot.y - 1) : null;
                    neighbors = OBTAVEL.Utils.Shuffle(neighbors, true);

                    for (int n = 0; n < neighbors.Length; n++)
                    {
                        if (neighbors[n] != null)
                        {
                            // A step only enters a cell neither on the map nor already in this
                            // branch, so branches never overlap the map or themselves.
                            if (m_MapLine.FindIndex(x => x.Equals(neighbors[n])) == -1 && branch.FindIndex(x => x.Equals(neighbors[n])) == -1)
                            {
                                // The first step leaves the origin without adding it, since the
                                // origin is already a map cell; each later step adds the cell
                                // being left. The cell reached last is never added, so rootsLength
                                // steps yield at most rootsLength - 1 cells, 4 for the default 5.
                                if (currentSlot == originSlot)
                                {
                                    currentSlot = neighbors[n];
                                    isFind = true;
                                    break;
                                }
                                else
                                {
                                    if (m_MapLine.FindIndex(x => x.Equals(currentSlot)) == -1 && branch.FindIndex(x => x.Equals(currentSlot)) == -1)
                                    {
                                        branch.Add(currentSlot);

                                        currentSlot = neighbors[n];
                                        isFind = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // No free neighbor ends the walk early.
                    if (!isFind)
                        break;
                }
                if (branch.Count > 0)
                    break;
            }

            return branch.ToArray();
        }
#region Utils
        /// <summary>
        /// Walks a shortest path over the distance grid from GetCalculatedPrice: from startSlot it
        /// steps to an adjacent cell with the smallest distance, picking at random among ties, and
        /// stops on a cell at distance 1. The list is [target, start, step cells...], so the target
        /// comes first. Returns null when no distance grid is built.
        /// </summary>
        List<CellSlot> GetPath(CellSlot startSlot, CellSlot targetSlot)
        {
            List<CellSlot> path = new List<CellSlot>();
            int[,] distances = GetCalculatedPrice(startSlot, targetSlot);
            if (distances == null)
                return null;
            int currentX = startSlot.x;
            int currentY = startSlot.y;
            int[] neighbors = new int[4];
            // Example: 4x3 grid, start (0, 2), target (3, 2): distance 3, so two steps, to (1, 2)
            // then (2, 2), giving [(3, 2), (0, 2), (1, 2), (2, 2)].
            int lenght = distances[startSlot.x, startSlot.y] - 1;
            path.Add(targetSlot);
            path.Add(startSlot);
            List<CellSlot> candidates = new List<CellSlot>();
            for (int i = 0; i < lenght; i++)
            {
                neighbors[0] = currentX + 1 < m_Settings.width ? distances[currentX + 1, currentY] : -1;
                neighbors[1] = currentX - 1 >= 0 ? distances[currentX - 1, currentY] : -1;
                neighbors[2] = currentY + 1 < m_Settings.height ? distances[currentX, currentY + 1] : -1;
                neighbors[3] = currentY - 1 >= 0 ? distances[currentX, currentY - 1] : -1;

                // Off-grid entries become 99999 so the sort puts the smallest real distance first.
                for (int j = 0; j < neighbors.Length; j++)
                {
                    if (neighbors[j] < 0)
                        neighbors[j] = 99999;
                }

                Array.Sort(neighbors);
                candidates.Clear();
                // Scans the grid-clamped 3x3 block around the current cell, itself and diagonals
                // included; since the wave fill gives adjacent cells distances one apart, the
                // current cell and the diagonals never equal the minimum, so only orthogonal cells
                // qualify.
                for (int x = currentX - 1 < 0 ? currentX : currentX - 1; x <= (currentX + 1 >= m_Settings.width ? currentX : currentX + 1); x++)
                {
                    for (int y = currentY + 1 >= m_Settings.height ? currentY : currentY + 1; y >= (currentY - 1 < 0 ? currentY : currentY - 1); y--)
                    {
                        if (distances[x, y] == neighbors[0])
                        {
                            candidates.Add(new CellSlot(x, y));
                        }
                    }
                }
                // Random choice among equal-distance candidates gives a different shortest path on
                // each build.
                int rnd = UnityEngine.Random.Range(0, candidates.Count);
                path.Add(candidates[rnd]);
                currentX = candidates[rnd].x;
                currentY = candidates[rnd].y;
            }

            return path;
        }

        /// <summary>
        /// Wave fill from the target: every cell starts at -1 and the target at 0, and each pass
        /// gives every unmarked orthogonal neighbor of a cell at the current distance that distance
        /// plus one, so each cell gets its step count to the target. Passes stop once the start is
        /// marked, so farther cells may stay -1.
        /// </summary>
        int[,] GetCalculatedPrice(CellSlot startSlot, CellSlot targetSlot)
        {
            bool isConinue = true;

            int[,] distances = new int[m_Settings.width, m_Settings.height];
            int i, j;
            int distance = 0;
            for (i = 0; i < m_Settings.width; i++)
            {
                for (j = 0; j < m_Settings.height; j++)
                {
                    distances[i, j] = -1;
                }
            }

            distances[targetSlot.x, targetSlot.y] = 0;

            while (isConinue)
            {
                isConinue = false;
                for (i = 0; i < m_Settings.width; i++)
                {
                    for (j = 0; j < m_Settings.height; j++)
                    {
                        // Only cells at exactly the current distance spread; cells marked during
                        // this pass hold distance + 1 and wait for the next pass.
                        if (distances[i, j] == distance)
                        {
                            if (i - 1 >= 0 && distances[i - 1, j] == -1)
                            {
                                distances[i - 1, j] = distance + 1;
                            }
                            if (j - 1 >= 0 && distances[i, j - 1] == -1)
                            {
                                distances[i, j - 1] = distance + 1;
                            }
                            if (i + 1 < m_Settings.width && distances[i + 1, j] == -1)
                            {
                                distances[i + 1, j] = distance + 1;
                            }
                            if (j + 1 < m_Settings.height && distances[i, j + 1] == -1)
                            {
                                distances[i, j + 1] = distance + 1;
                            }
                        }
                    }
                }
                distance++;

                isConinue = true;
                if (distances[startSlot.x, startSlot.y] != -1)
                {
                    isConinue = false;
                }

                // Returns null once the counter exceeds the cell count without reaching the start.
                if (distance > m_Settings.width * m_Settings.height)
                    return null;
            }
            return distances;
        }

        int GetNeighborsCount(CellSlot slot)
        {
            return m_MapLineLink[slot].neighborsCount;
        }

        /// <summary>
        /// Always returns all four directions as keys; a value is null when that side is off the
        /// grid or holds no map cell. y + 1 is Bottom and y - 1 is Top, matching the downward y in
        /// InstantiateSlot.
        /// </summary>
        Dictionary<Direction, PipeBase> GetNeighbors(CellSlot slot)
        {
            Dictionary<Direction, PipeBase> neighbors = new Dictionary<Direction, PipeBase>();
            neighbors.Add(Direction.Right, slot.x + 1 < m_Settings.width ? m_MapLineLink[slot.x + 1, slot.y] : null);
            neighbors.Add(Direction.Left, slot.x - 1 >= 0 ? m_MapLineLink[slot.x - 1, slot.y] : null);
            neighbors.Add(Direction.Bottom, slot.y + 1 < m_Settings.height ? m_MapLineLink[slot.x, slot.y + 1] : null);
            neighbors.Add(Direction.Top, slot.y - 1 >= 0 ? m_MapLineLink[slot.x, slot.y - 1] : null);

            return neighbors;
        }

        /// <summary>
        /// Turns the cell's non-null neighbor entries, caps included, into a Direction flag set,
        /// the form GetSolvedResult compares shapes against.
        /// </summary>
        Direction GetNeighborsDirection(CellSlot slot)
        {
            Direction directions = Direction.None;
            if (m_MapLineLink[slot.x, slot.y].neighbors[Direction.Right] != null)
            {
                directions |= Direction.Right;
            }
            if (m_MapLineLink[slot.x, slot.y].neighbors[Direction.Left] != null)
            {
                directions |= Direction.Left;
            }
            if (m_MapLineLink[slot.x, slot.y].neighbors[Direction.Bottom] != null)
            {
                directions |= Direction.Bottom;
            }
            if (m_MapLineLink[slot.x, slot.y].neighbors[Direction.Top] != null)
            {
                directions |= Direction.Top;
            }
            return directions;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type missing from the database.
        /// </summary>
        Pipe GetPipe(Pipe.Type type)
        {
            return m_PipesDatabase[m_PipesLink[type]];
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so rows run from 0 to height - 1.
        /// </summary>
        CellSlot GetRandomBorderSlot(int positionX)
        {
            return new CellSlot(positionX,UnityEngine.Random.Range(0, m_Settings.height));
        }

        /// <summary>
        /// Random cell on the left column, right column or top row, redrawn while it equals
        /// ignoredSlot. Inner columns always get row 0, so the bottom row is reachable only at its
        /// corners.
        /// </summary>
        CellSlot GetRandomBorderSlot(CellSlot ignoredSlot = null)
        {
            int x = 0;
            int y = 0;

            do
            {
                x = UnityEngine.Random.Range(0, m_Settings.width);

                if (x == 0 || x == m_Settings.width - 1)
                {
                    y = UnityEngine.Random.Range(0, m_Settings.height);
                }
                else
                    y = 0;
            }
            while (ignoredSlot != null && x == ignoredSlot.x && y == ignoredSlot.y);

            

            return new CellSlot(x, y);
        }

        /// <summary>
        /// Current rotation of each map cell in the same [x, y] layout as m_MapResult; off-map
        /// cells stay 0.
        /// </summary>
        int[,] GetCurrentResult()
        {
            int[,] result = new int[m_Settings.width, m_Settings.height];
            for (int i = 0; i < m_MapLine.Count; i++)
            {
                result[m_MapLine[i].x, m_MapLine[i].y] = m_MapLineLink[m_MapLine[i]].rotationPosition;
            }
            return result;
        }

        /// <summary>
        /// For each map cell, counts rotation steps up from 0 until the shape's GetDirection equals
        /// the flags of its non-null neighbors, and stores that count at [x, y]. Example: a cell
        /// linked Top and Right stores the first rotation whose GetDirection gives Top | Right.
        /// </summary>
        int[,] GetSolvedResult()
        {
            int[,] result = new int[m_Settings.width, m_Settings.height];

            int rotation = 0;
            for (int i = 0; i < m_MapLine.Count; i++)
            {

                while (m_MapLineLink[m_MapLine[i]].GetDirection(rotation) != GetNeighborsDirection(m_MapLine[i]))
                {
                    rotation++;
                }
                result[m_MapLine[i].x, m_MapLine[i].y] = rotation;
                rotation = 0;
            }
            return result;
        }
#endregion
        #endregion

        /// <summary>
        /// Cell-to-PipeBase lookup; both indexers give null for a cell with no object instead of
        /// throwing, which the neighbor and slot code depend on.
        /// </summary>
        class PipesLink
        {
            Dictionary<CellSlot, PipeBase> m_PipesLink = new Dictionary<CellSlot, PipeBase>();
            public Dictionary<CellSlot, PipeBase> pipes { get { return m_PipesLink; } }

            public PipeBase this[CellSlot slot]
            {
                get
                {
                    if (m_PipesLink.ContainsKey(slot))
                    {
                        return m_PipesLink[slot];
                    }
                    return null;
                }
            }

            /// <summary>
            /// Builds a fresh CellSlot as key, so it finds an entry only when CellSlot equality and
            /// hashing go by coordinates.
            /// </summary>
            public PipeBase this[int x, int y]
            {
                get
                {
                    CellSlot slot = new CellSlot(x, y);
                    if (m_PipesLink.ContainsKey(slot))
                    {
                        return m_PipesLink[slot];
                    }
                    return null;
                }
            }

            /// <summary>
            /// Keeps the first object stored for a slot; a later one replaces it only when
            /// canOverride is true.
            /// </summary>
            public void Add(CellSlot slot, PipeBase pipe, bool canOverride = false)
            {
                if (!m_PipesLink.ContainsKey(slot))
                {
                    m_PipesLink.Add(slot, pipe);
                }
                else
                    if (canOverride)
                    m_PipesLink[slot] = pipe;

            }

            public void Clear()
            {
                m_PipesLink.Clear();
            }
        }

        /// <summary>
        /// Inspector settings: width and height count cells, rootsCount is the number of branches
        /// Build grows, and rootsLength the number of steps in each branch walk.
        /// </summary>
        [Serializable]
        public class Settings
        {
            [SerializeField] int m_Width;
            [SerializeField] int m_Height;
            [SerializeField] int m_RootsCount;
            [SerializeField] int m_RootsLength = 5;

            public int width { get { return m_Width; } }

            public int height { get { return m_Height; } }

            public int rootsCount { get { return m_RootsCount; } }

            public int rootsLength { get { return m_RootsLength; } }
        }
    }
}
