/*
 * Draws one straight line per pair of start and end transforms, so the pair at index i is joined
 * by its own line. Start builds a child object with a LineRenderer for each pair, and Update
 * rewrites both ends of each line every frame so the lines follow moving transforms.
 */
using UnityEngine;

sealed class SlingRenderer : MonoBehaviour
{
    [SerializeField] float m_Width = 0.03f;
    [SerializeField] Material m_LineMaterial;
    [SerializeField] string m_SortingLayer = "Default";

    [SerializeField] private Transform[] m_StartPoints;
    [SerializeField] private Transform[] m_EndPoints;

    LineRenderer[] m_LineRenderers;

    #region Methods

    private void Start()
    {
        // Pairs are matched by index, so unequal array lengths log an error and stop setup before
        // any line is created.
        if(m_StartPoints.Length != m_EndPoints.Length)
        {
            Debug.LogError("Start and end points count must be equals!");
            return;
        }
        m_LineRenderers = new LineRenderer[m_EndPoints.Length];

        for (int i = 0; i < m_LineRenderers.Length; i++)
        {
            GameObject line = new GameObject();
            m_LineRenderers[i] = line.AddComponent<LineRenderer>();
            m_LineRenderers[i].SetWidth(m_Width, m_Width);
            m_LineRenderers[i].material = m_LineMaterial;
            m_LineRenderers[i].sortingLayerName = m_SortingLayer;

            line.transform.SetParent(transform);
        }
    }

    private void Update()
    {
        for (int i = 0; i < m_EndPoints.Length; i++)
        {
            // Positions are world positions read every frame, so each line tracks its two
            // transforms wherever they move.
            m_LineRenderers[i].SetPositions(new Vector3[] { m_StartPoints[i].position, m_EndPoints[i].position });

        }
    }
    #endregion
}
