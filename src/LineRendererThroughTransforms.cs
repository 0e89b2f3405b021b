/*
 * Keeps the attached LineRenderer's vertices on the world positions of the transforms in m_points,
 * in array order, so each entry becomes one vertex of the line.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class LineRendererThroughTransforms : MonoBehaviour
{
    public Transform[] m_points;
    private LineRenderer m_lineRenderer;
    private List<Vector3> m_vertexPositions;

    [ExecuteInEditMode]
    private void Start()
    {
        m_lineRenderer = GetComponent<LineRenderer>();
        m_vertexPositions = new List<Vector3>();

        for (int i = 0; i < m_points.Length; i++)
        {
            m_vertexPositions.Add(m_points[i].position);
        }

        // The vertex count is set only here; Update rewrites positions but never the count, so it
        // relies on m_points keeping its Start length.
        m_lineRenderer.positionCount = m_vertexPositions.Count;
        m_lineRenderer.SetPositions(m_vertexPositions.ToArray());
    }

    [ExecuteInEditMode]
    private void Update()
    {
        // Cleared and refilled every frame so the line follows the transforms as they move.
        m_vertexPositions.Clear();

        for (int i = 0; i < m_points.Length; i++)
        {
            m_vertexPositions.Add(m_points[i].position);
        }

        m_lineRenderer.SetPositions(m_vertexPositions.ToArray());
    }
}
