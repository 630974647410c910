using UnityEngine;

public class lineRendererSmoke : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        m_lineRenderer = GetComponent<LineRenderer>();
        // Points are in world space (the LineRenderer default), so the smoke stays behind when
        // the rifle moves.
        m_lineRenderer.SetVertexCount( m_pointCount );
        m_points = new Vector3[m_pointCount];
        m_alpha = 0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (m_burn)
        {
            // A new burn starts the whole trail at the barrel, away from the old risen one.
            if (!m_burning)
            {
                for (int i = 0; i < m_pointCount; i++)
                {
                    m_points[i] = transform.position;
                }
            }
            m_alpha = 1f;

            // Every tenth of a second the points move one slot down the trail.
            m_emitTime += Time.deltaTime;
            if (m_emitTime >= c_emitDelay)
            {
                m_emitTime = 0f;
                for (int i = m_pointCount - 1; i > 0; i--)
                {
                    m_points[i] = m_points[i - 1];
                }
            }
        }
        else
        {
            // Fades out within a second
            m_alpha = Mathf.Max(0f, m_alpha - Time.deltaTime);
        }
        m_burning = m_burn;

        for (int i = 0; i < m_pointCount; i++)
        {
            // The newest point stays at the barrel while burning; the rest rise and sway.
            if (m_burn && i == 0)
            {
                m_points[i] = transform.position;
            }
            else
            {
                Vector3 sway = new Vector3(Mathf.Sin(Time.time * 3f + i), 0f, Mathf.Cos(Time.time * 2f + i)) * 0.2f;
                m_points[i] += (Vector3.up * m_riseSpeed + sway) * Time.deltaTime;
            }
            m_lineRenderer.SetPosition(i, m_points[i]);
        }
        // Thinner toward the old end
        m_lineRenderer.SetColors(new Color(1f, 1f, 1f, m_alpha), new Color(1f, 1f, 1f, m_alpha * 0.25f));
    }

    const float c_emitDelay = 0.1f;
    LineRenderer m_lineRenderer;
    Vector3[] m_points;
    float m_alpha;
    float m_emitTime;
    bool m_burning;
    public bool m_burn = false;
    public int m_pointCount = 10;
    public float m_riseSpeed = 1f;  // units per second
}
