/*
 * Draws editor gizmos for a ladder whose start, end and wall normal are offsets from this object's
 * position. When not selected, it shows a 2×6×2 box at each end joined by four vertical edges.
 * When selected, it adds the wall-normal direction at both ends and a rail outline turned to face
 * the wall. Update is empty, so the component has no runtime effect.
 */
using UnityEngine;


[ExecuteInEditMode]
public class ladderBehavior : MonoBehaviour {
	
	// Editor
	public Vector3 m_ladderStart	= new Vector3(0,0,0);
	public Vector3 m_ladderEnd		= new Vector3(0,10,0);
	public Vector3 m_wallNormal		= new Vector3(1,0,0);
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnDrawGizmos()
	{		
		Vector3 ext				= new Vector3(1,3,1);
		// Shifting by ext.y (3) places the start box fully above m_ladderStart. Subtracting twice
		// that at the end places the end box fully below m_ladderEnd.
		Vector3 realign 		= new Vector3(0,ext.y,0);
		
		Vector3[] corners		= new Vector3[]
		{
			new Vector3(1, 0, 1),
			new Vector3(-1, 0, 1),
			new Vector3(-1, 0, -1),
			new Vector3(1, 0, -1),
		};
		
		Gizmos.color			= new Color(1, 1, 1, 0.8f);
		Gizmos.DrawCube(m_ladderStart + realign + transform.position, ext*2);
		Gizmos.DrawCube(m_ladderEnd + realign + transform.position - realign*2, ext*2);
		
		Gizmos.color			= Color.white;
	
		// The four corners are ±1 on X and Z, matching the box footprint, so the lines trace the
		// box edges from end to end.
		for(int i = 0; i < 4; i++)
		{
			Gizmos.DrawLine(
				m_ladderStart + corners[i] + transform.position,
				m_ladderEnd + corners[i] + transform.position
				);
		}
	}
	
	void OnDrawGizmosSelected()
	{		
		Vector3 ext				= new Vector3(1,3,1);
		Vector3 realign 		= new Vector3(0,ext.y,0);
		
		Vector3[] corners		= new Vector3[]
		{
			new Vector3(1, 0, -1),
			new Vector3(-1, 0, -1),
		};
		
		Gizmos.color			= Color.yellow;
		
		// Each line runs three times the normal's length from the box centre, showing which way
		// the wall faces.
		Gizmos.DrawLine(m_ladderStart + realign + transform.position, m_ladderStart + realign + m_wallNormal*3 + transform.position);
		Gizmos.DrawLine(m_ladderEnd - realign + transform.position, m_ladderEnd - realign + m_wallNormal*3 + transform.position);
		
		Gizmos.color			= Color.yellow;
	
		// Forward is rotated onto the wall normal, so the corners' z of -1 falls on the side
		// opposite the normal.
		Quaternion final_wall_rotate = Quaternion.FromToRotation(Vector3.forward, m_wallNormal);
	
		// Two rails run from start to end at ±1 across the wall, scaled by 1.1 to sit just outside
		// the box outline.
		for(int i = 0; i < 2; i++)
		{
			Gizmos.DrawLine
				(
				m_ladderStart + transform.position + final_wall_rotate * corners[i] * 1.1f,
				m_ladderEnd + transform.position + final_wall_rotate * corners[i] * 1.1f
				);

		}

		// These crossbars close the rail outline at each end, one at the start and one at the end.
		Gizmos.DrawLine
			(
			m_ladderStart + transform.position + final_wall_rotate * corners[0] * 1.1f,
			m_ladderStart + transform.position + final_wall_rotate * corners[1] * 1.1f
			);

		Gizmos.DrawLine
			(
			m_ladderEnd + transform.position + final_wall_rotate * corners[0] * 1.1f,
			m_ladderEnd + transform.position + final_wall_rotate * corners[1] * 1.1f
			);
	}
}
