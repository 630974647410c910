/*
 * Swings the object in from 90 degrees yaw at 170 degrees per second, holds it four seconds,
 * swings it out to -90, then destroys it; pitch and roll follow at a fifth of the yaw.
 */
using UnityEngine;

public class indicatorRotateIn : MonoBehaviour
{
	// Use this for initialization
    void Start()
    {
        transform.localRotation = Quaternion.Euler(0f, m_angle, 0f);
    }
    
    // Update is called once per frame
    void Update()
    {
        // Rotate in
        if(m_angle > 0f)
        {
            m_angle -= 170f * Time.deltaTime;
            if (m_angle < 0f)
            {
                // Pinned at -1 so the next frame falls into the waiting branch.
                m_angle = -1f;
            }
        }
        else
        {
            // Wait 4 seconds
            if(m_time < 4f)
            {
                m_angle = -1f;
                m_time += Time.deltaTime;
            }
            else
            {
                // Rotate out
                m_angle -= 170f * Time.deltaTime;
                if (m_angle <= -90f)
                {
                    // We are done
                    Destroy(this.gameObject);
                }
            }
        }

        this.transform.localRotation = Quaternion.Euler( m_angle * 0.2f, m_angle, -m_angle * 0.2f );
    }

    float m_time = 0f;
    float m_angle = 90f;
}
