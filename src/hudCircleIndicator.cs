/*
 * Draws a circular arc of radius 0.5 on the LineRenderer, rebuilding every vertex each frame from
 * fill and start offset, so field changes show at once.
 */
using UnityEngine;

public class hudCircleIndicator : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        m_lineRenderer = GetComponent<LineRenderer>();
        if(m_lineRenderer)
        {
            // An extra vertex lets the last point meet the first at full fill, closing the ring.
            m_lineRenderer.SetVertexCount( m_vertexCount + 1 );
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
        if(m_lineRenderer)
        {
            float offset = m_startOffset;
            if (m_center)
            {
                // Example: fill 0.5 with offset 0.25 gives 0.5, so the arc spans from a half turn
                // to a full turn.
                offset += (1f - m_fillPercentage) * 0.5f;
            }
            float fillDecimal = 0f;
            Vector3 vertexPoint = Vector3.zero;
            for(int vertIndex = 0; vertIndex <= m_vertexCount; vertIndex++)
            {
                fillDecimal = ((float)vertIndex / m_vertexCount) * m_fillPercentage;
                vertexPoint.x = Mathf.Cos(Mathf.PI * 2f * (fillDecimal + offset));
                vertexPoint.y = Mathf.Sin(Mathf.PI * 2f * (fillDecimal + offset));
                vertexPoint *= 0.5f;
                m_lineRenderer.SetPosition(vertIndex, vertexPoint);
            }
        }
    }

    const int m_vertexCount = 36;
    LineRenderer m_lineRenderer;
    public float m_fillPercentage = 1f; // 0 to 1
    public float m_startOffset = 0.25f;  // 0 to 1
    // If true, fill from center out
    public bool m_center = true;
}
