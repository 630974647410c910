/*
 * Each node settles its path position onto ground on layer 8 and links itself to every sibling
 * under the "Nodesys" object that is within range and has a clear line of sight. It sums those
 * neighbours' weights so a caller can pick a link in proportion to its weight. Setup runs once, on
 * the first Update after Start resets m_ready, and ExecuteInEditMode lets it run in the editor as
 * well.
 */
using UnityEngine;
using System.Collections.Generic;	

[ExecuteInEditMode]
public class cityWalkerNode : MonoBehaviour {
	
	// Editor
	public float m_pathWidth 			= 10;
	public float m_pathWeight			= 1;
	public float m_maxLinkDistance 		= 1000;
	
	private bool m_ready				= false;
	private Vector3 m_pathPosition		= new Vector3(0,0,0);
	
	private List<cityWalkerNode> m_links;
	private float m_linkMaxWeight		= 0;

	// Use this for initialization
	void Start () {
		m_ready = false;
		if(m_links == null)
		{
			m_links = new List<cityWalkerNode>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!m_ready)
		{
			m_ready = true;
			
			m_pathPosition 		= transform.position;
			RaycastHit hit;
			// Casts 200 units straight down against layer 8 only; if nothing is hit, the path
			// position stays at the transform position.
			if(Physics.Raycast(transform.position, Vector3.down, out hit, 200, 0x1 <<8))
			{
				m_pathPosition 	= hit.point;
			}
			
			if(m_links == null)
			{
				m_links = new List<cityWalkerNode>();
			}
			
			m_links.Clear();
			m_linkMaxWeight 	= 0;
			
			// Scans only the direct children of the object tagged "Nodesys", so nodes placed
			// elsewhere are never linked.
			GameObject parent	= GameObject.FindGameObjectWithTag("Nodesys");
			
			foreach(Transform child in parent.transform)
			{
				cityWalkerNode node = child.GetComponent<cityWalkerNode>();
				if(node && node != this)
				{
					Vector3 offset 		= child.position - transform.position;
					// Any layer 8 collider between the two transforms blocks the link. The ray
					// uses transform positions, not ground-snapped path positions.
					if(Physics.Raycast(transform.position, offset.normalized, out hit, offset.magnitude, 0x1 << 8))
					{
						// Blocked by something
					}
					else
					{
						if(offset.magnitude < m_maxLinkDistance)
						{					
							m_links.Add(node);
							// This is the upper bound for a weighted link draw. For example, links
							// weighing 10, 20 and 5 give 35, and a draw in [0, 35) picks one.
							m_linkMaxWeight += node.GetWeight();
						}
					}
				}
			}
		}
	}
	
	public List<cityWalkerNode> GetLinks()
	{
		return m_links;
	}
	
	public float GetWeight()
	{
		// The width counts toward the weight, so a node with width 10 and weight 1.5 weighs 15.
		return m_pathWeight * m_pathWidth;
	}
	
	public float GetMaxWeight()
	{
		return m_linkMaxWeight;
	}
	
	public Vector3 GetPathPosition()
	{
		return m_pathPosition;
	}
	
	void OnDrawGizmos()
	{
		// The colour shifts green to yellow as weight goes from 0.1 to 1, then yellow to red from
		// 1 to 3. Weight 2 gives a half-red orange.
		Color stateColor	= 
			Color.Lerp(new Color(1, 1, 0, 0.5f), new Color(1, 0, 0, 0.5f), 
				Mathf.Clamp((m_pathWeight-1)*0.5f, 0, 1));
		
		stateColor	= 
			Color.Lerp(new Color(0, 0.8f, 0, 0.5f), stateColor, 
				Mathf.Clamp((m_pathWeight-0.1f)/0.9f, 0, 1));
		
		Gizmos.color		= stateColor;		

		
		Gizmos.DrawCube(m_pathPosition + new Vector3(0, 0.5f, 0), new Vector3(m_pathWidth*2, 1, m_pathWidth*2));

	}
	
	void OnDrawGizmosSelected()
	{	
		Gizmos.color		= Color.white;
		Gizmos.DrawWireCube(m_pathPosition + new Vector3(0, 0.5f, 0), new Vector3(m_pathWidth*2, 1, m_pathWidth*2));
		
		Gizmos.color		= Color.gray;
		Gizmos.DrawWireSphere(m_pathPosition, m_maxLinkDistance);
		
		Gizmos.color		= Color.yellow;
		for(int i = 0; i < m_links.Count; i++)
		{
			// The line starts midway between the raised path position and the transform and ends
			// at the neighbour's raised path position.
			Gizmos.DrawLine(
				(m_pathPosition + new Vector3(0, 0.5f, 0) + transform.position)*0.5f,
				m_links[i].m_pathPosition + new Vector3(0, 0.5f, 0)
				);
		}
	}
}
