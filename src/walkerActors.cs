/*
 * Simulates a crowd of 1000 walkers as plain structs that move between weighted path nodes. Only
 * walkers within 200 units of the camera get an active scene object, snapped to ground on layer 8.
 * Start gathers the nodes, and the first LateUpdate builds the walkers and their objects. Every
 * later Update steers, separates and moves them. The last list entry follows the camera, has no
 * path nodes and no object, and other walkers only avoid it. KillWalker marks a walker dead, which
 * freezes and hides it until the camera is more than 200 units away.
 */
using UnityEngine;
using System.Collections.Generic;

public class walkerActors : MonoBehaviour {
	
	/// <summary>
	/// Each walker is a value type, so any change must be written back into m_walkers[i] or it is
	/// lost.
	/// </summary>
	struct walker_t
	{
		public Vector3 position;
		public Vector3 velocity;
		
		public cityWalkerNode start;
		public cityWalkerNode target;
		public Vector3 goal;
		
		public float walking_speed;

		public bool active;
		public bool visible;
		
		public bool dead;
		
		public float radius;
	};

	// Editor
	public GameObject m_walkerPrefab;
	
	// Vars
	private bool m_ready				= false;	

	/// <summary>
	/// m_walkerObjects[i] is the visual for m_walkers[i]. It has one fewer entry because the last
	/// walker has no object.
	/// </summary>
	private List<walker_t> m_walkers;
	private List<GameObject> m_walkerObjects;
	
	private GameObject m_nodemaster;
	
	private List<cityWalkerNode> m_nodes;
	private float m_nodes_totalweight;
	
	private GameObject m_camera;
	
	public List<cityWalkerNode> WalkerNodes
	{
		get
		{
			return m_nodes;
		}
	}
	
	public float WalkerWeight
	{
		get
		{
			return m_nodes_totalweight;
		}
	}
	
	// Use this for initialization
	void Start () {
	
		// Start needs an object tagged "Nodesys". The summed weights bound the random pick of a
		// start node.
		GameObject parent	= GameObject.FindGameObjectWithTag("Nodesys");
		m_nodes_totalweight	= 0;
		m_nodes				= new List<cityWalkerNode>();
		
		foreach(Transform child in parent.transform)
		{
			cityWalkerNode node = child.GetComponent<cityWalkerNode>();
			if(node)
			{
				m_nodes.Add(node);
				m_nodes_totalweight += node.GetWeight();
			}
		}
		
		m_camera 	= GameObject.FindGameObjectWithTag("MainCamera");
		m_ready 	= false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!m_ready)
			return;
			
		UpdateWalkers();
	}
		
	/// <summary>
	/// Creation is deferred to LateUpdate, after the nodes' first Update has built their links and
	/// max weights in the same frame. Update only acts from the next frame on.
	/// </summary>
	void LateUpdate () {
		if(!m_ready)
		{
			m_ready		= true;
			
			CreateWalkers();
			return;
		}		
	}
	
	void OnDrawGizmos()
	{
		if(m_walkers != null)
		{
			Gizmos.color	= Color.white;
			Vector3 walker_ext	= new Vector3(1, 6, 1);
			Vector3 walker_realign = new Vector3(0, 3, 0);
			for(int i = 0; i < m_walkers.Count; i++)
			{
				Gizmos.DrawCube(m_walkers[i].position + walker_realign, walker_ext);
			}
		}
	}
	
	public int GetWalkerCountNearCamera(float n_range)
	{
		if(m_walkers != null)
		{
			Vector3 walker_delta;
			float range_sqrMagnitude 	= n_range * n_range;
			
			int ret 					= 0;
			
			// The upper bound excludes the last entry, and distances are measured to the camera
			// walker's position.
			for(int i = 0; i < m_walkers.Count-1; i++)
			{
				walker_t w				= m_walkers[i];
				
				if(w.dead)
					continue;
				
				walker_delta 			= m_walkers[i].position - m_walkers[m_walkers.Count-1].position;
				
				if(walker_delta.sqrMagnitude < range_sqrMagnitude)
				{
					ret++;
				}
			}
			
			return ret;
		}
		
		return 0;
	}
	
	public void KillWalker(GameObject n_go)
	{
		// The match is by instance ID against the visual objects. The loop then stops at the first
		// hit.
		for(int i = 0; i < m_walkers.Count-1; i++)
		{
			if(m_walkerObjects[i].GetInstanceID() == n_go.GetInstanceID())
			{
				walker_t w 		= m_walkers[i];
				w.dead 			= true;
				m_walkers[i] 	= w;
				break;
			}
		}
	}
	
	void CreateWalkers()
	{
		m_walkers			= new List<walker_t>();
		
		int max_walkers		= 1000;
		
		for(int i = 0; i < max_walkers; i++)
		{
			walker_t w = new walker_t();
			
			float weighted_start	= Random.Range(0, m_nodes_totalweight);
			int start				= 0;
			
			// This is a weighted pick. With weights 2, 3 and 5 and a draw of 6.5, it steps
			// 6.5→4.5→1.5 and stops at index 2. The Count-1 bound means any remainder falls on the
			// last node.
			while(start < (m_nodes.Count-1) && weighted_start > m_nodes[start].GetWeight())
			{
				weighted_start		-= m_nodes[start].GetWeight();
				start++;
			}
			
			// The link is chosen the same way, bounded by the start node's summed link weights.
			float weighted_target	= Random.Range(0, m_nodes[start].GetMaxWeight());
			int target				= 0;
			while(target < (m_nodes[start].GetLinks().Count-1) && weighted_target > m_nodes[start].GetLinks()[target].GetWeight())
			{
				weighted_target		-= m_nodes[start].GetLinks()[target].GetWeight();
				target++;
			}
			
			float mix				= Random.value;
			
			Vector3 position = Vector3.Lerp(
				m_nodes[start].transform.position, m_nodes[start].GetLinks()[target].transform.position,
				mix);
			
			// The spawn point is a random spot along the start-to-link segment, offset sideways by
			// up to the path width blended at that spot.
			position += new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f))*
				Mathf.Lerp(m_nodes[start].m_pathWidth, m_nodes[start].GetLinks()[target].m_pathWidth,
				mix);
			
			w.start					= m_nodes[start];
			w.target				= m_nodes[start].GetLinks()[target];
			// The goal is scattered within ±width on X and Z around the target transform, so
			// walkers do not all converge on one point.
			w.goal					= m_nodes[start].GetLinks()[target].transform.position + new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f)) *
				m_nodes[start].GetLinks()[target].m_pathWidth;
			
			w.position				= position;
			w.active				= false;
			w.visible				= false;
			
			w.walking_speed			= Random.Range(3.0f, 6.0f);
			
			w.dead					= false;
			w.radius				= 2.0f;
			
			m_walkers.Add(w);
		}
		
		SetupWalkerVisual();
	}
	
	void SetupWalkerVisual()
	{
		m_walkerObjects			= new List<GameObject>();
		// Visuals are made for every walker except the last, and they start inactive until a
		// walker comes in range.
		for(int i = 0; i < m_walkers.Count-1; i++)
		{
			GameObject walker_mesh 		= (GameObject)Instantiate(m_walkerPrefab);
			walker_mesh.SetActive(false);
			walker_mesh.transform.parent = transform;
			walker_mesh.transform.localScale = new Vector3(1, Random.Range(0.77f, 1.03f), 1);
			walker_mesh.layer = 13;
			
			m_walkerObjects.Add(walker_mesh);
		}
	}
	
	void UpdateWalkers()
	{
		if(!m_camera)
		{
			m_camera	= GameObject.FindGameObjectWithTag("MainCamera");
		}

		if(m_camera)
		{
			// The camera walker is rebuilt from the camera each frame. Its velocity is the frame
			// displacement, and its goal is 10 units ahead on the horizontal plane.
			walker_t walker_cam		= m_walkers[m_walkers.Count -1];
			
			Vector3 walker_cam_last_pos = walker_cam.position;
			Vector3 walker_cam_pos		= m_camera.transform.position;
			// Y is kept at or above the first walker's height.
			walker_cam_pos.y			= Mathf.Max(m_walkers[0].position.y, walker_cam_pos.y); 
			walker_cam.position			= walker_cam_pos;
			
			Vector3 cam_view_forward	= m_camera.transform.forward * 10;
			
			cam_view_forward.y			= 0;
			cam_view_forward			= cam_view_forward + walker_cam.position;
			
			walker_cam.goal				= cam_view_forward;
			walker_cam.velocity			= walker_cam.position - walker_cam_last_pos;
			
			walker_cam.start			= null;
			walker_cam.target			= null;
			
			// Its push radius depends on a "Rifle" sibling. It is 8 when drawn, 2 when holstered,
			// and 0.1 with no rifle.
			Transform weapon 			= m_camera.transform.parent.Find("Rifle");
			if(weapon)
			{
				if(weapon.GetComponent<PlayerSniper_Rifle>().GetHolstered())
				{
					walker_cam.radius			= 2;
				}
				else 
				{
					walker_cam.radius			= 8;
				}
				
			}
			else
			{
				walker_cam.radius			= 0.1f;
			}
			
			
			m_walkers[m_walkers.Count -1]	= walker_cam;
		}
		
		for(int i = 0; i < m_walkers.Count-1; i++)
		{
			// Do not touch dead walkers
			if(m_walkers[i].dead == true)
				continue;
		
			// First move em on the path
			walker_t walker				= m_walkers[i];
			Vector3 walker_delta		= walker.goal - walker.position;
			
			// Decide where to go next
			if(walker_delta.magnitude < walker.target.m_pathWidth*0.125f)
			{
				// The goal is reached within an eighth of the target's width. The target then
				// becomes the new start and a new linked target is drawn by weight.
				walker.start		= walker.target;
				
				float weighted_target	= Random.Range(0, walker.start.GetMaxWeight());
				int target				= 0;
				while(target < (walker.start.GetLinks().Count-1) && weighted_target > walker.start.GetLinks()[target].GetWeight())
				{
					weighted_target		-= walker.start.GetLinks()[target].GetWeight();
					target++;
				}
				
				walker.target			= walker.start.GetLinks()[target];
				walker.goal				= walker.target.transform.position + 
					new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f)) *
					walker.target.m_pathWidth;
			}
			
			walker.velocity				= walker_delta.normalized;
			
			// Progress is the share of the start-to-goal distance already covered. For example, 30
			// left of 40 gives 0.25.
			float travel_time		= 1-(walker_delta.magnitude)/
				(walker.start.transform.position - walker.goal).magnitude;
			
			Vector3 path_goal		= Vector3.Lerp(
				walker.start.transform.position,
				walker.goal,
				travel_time);
			
			Vector3 path_delta		= path_goal - walker.position;
			
			// If the walker strays farther from the matching point on the path line than the
			// blended width, half the offset is added to steer it back.
			if(Mathf.Lerp(walker.start.m_pathWidth , walker.target.m_pathWidth, travel_time) < path_delta.magnitude)
				{
					walker.velocity 		= walker.velocity + path_delta*0.5f;
				}
			
			walker.velocity				= walker.velocity.normalized * walker.walking_speed;
			
			// After moving we attempt to distance ourselves from eachother
			if(walker.visible == true)
			{
				// Only walkers within 50 units of the camera avoid others. The loop includes the
				// camera walker, which is never moved here.
				for(int w = 0; w < m_walkers.Count; w++)
				{
					if(w != i)
					{
						walker_t w_walker	= m_walkers[w];
						
						Vector3 delta		= w_walker.position-walker.position;
						// Neighbours count within 6 units, and push rises from 0 at 6 units to 1
						// at contact. At 3 units it is 0.5.
						if(delta.sqrMagnitude < 36)
						{
							Vector3 other_delta 		= m_walkers[w].goal - m_walkers[w].position;
							
							float push					= (6 - delta.magnitude)/6;
							
							// When both head the same way, a walker with the other ahead is pushed
							// back from it, and one with the other behind speeds up. When they
							// head opposite ways, velocity bends toward (z, 0, -x), a 90° turn in
							// XZ, by the push amount.
							if(Vector3.Dot(walker_delta, other_delta) > 0)
							{
								if(Vector3.Dot(walker_delta, delta) > 0)
								{
									walker.velocity				= walker.velocity - delta.normalized * push;
								}
								else
								{
									walker.velocity				= walker.velocity + walker.velocity * push * 0.5f;
								}
							}
							else
							{
								walker.velocity	= Vector3.Lerp(walker.velocity,  new Vector3(
									walker.velocity.z, 0, -walker.velocity.x
									), push);
							}
							
							// The product of the radii is compared with the squared distance.
							// Radii 2 and 2 give 4, so overlap starts below 2 units, and at 1 unit
							// each walker moves 0.5 apart.
							float combined_radius			= walker.radius*m_walkers[w].radius;
							if(delta.sqrMagnitude < combined_radius)
							{
								float negative_space =  (Mathf.Sqrt(combined_radius) - delta.magnitude)*0.5f;
								Vector3 negative_space_normal = delta.normalized * negative_space;
								if(w < m_walkers.Count-1)
								{
									walker.position			-= negative_space_normal;
									walker_t other_walker 	= m_walkers[w];
									other_walker.position	+= negative_space_normal;
									m_walkers[w]			= other_walker;
								}
								else
								{
									// The camera walker cannot be moved, so this walker takes the
									// full correction.
									walker.position			-= negative_space_normal*2;
								}
							}
							
						}
					}
				}
			}
			
			// Y velocity is cleared so movement stays horizontal. Height comes only from the
			// ground raycast in the visual step.
			walker.velocity.y			= 0;
			
			walker.position				= walker.position + walker.velocity * Time.deltaTime;
			m_walkers[i]				= walker;
		}
		
		// Update walker visuals
		if(m_camera)
		{
			UpdateWalkerVisual();
		}
	}
	
	void UpdateWalkerVisual()
	{		
		for(int i = 0; i < m_walkers.Count-1; i++)
		{
			walker_t walker		= m_walkers[i];

			Vector3 walker_delta		= m_camera.transform.position - m_walkers[i].position;
			walker_delta.y				= 0;
			float walker_dist			= walker_delta.magnitude;
		
			// The distance is horizontal only. Within 200 units a live walker gets its object
			// activated and placed on the ground.
			if(walker_dist < 200 && !walker.dead)
			{
				if(!walker.active)
				{
					walker.active		= true;
					m_walkers[i]		= walker;
					
					m_walkerObjects[i].SetActive(true);
				}
				
				Vector3 ground_position		= m_walkers[i].position;
				
				RaycastHit hit;
				// The object is dropped to layer 8 ground below the walker. The stored walker
				// position keeps its own Y.
				if(Physics.Raycast(ground_position, Vector3.down, out hit, 200, 0x1 << 8))
				{
					ground_position.y		= hit.point.y;
				}

				m_walkerObjects[i].transform.position	= ground_position;
				
				// Within 50 units, the visible flag turns on separation steering in the next
				// update.
				if(walker_dist < 50)
				{
					walker.visible			= true;
				}
				else
				{
					walker.visible = false;
				}
				
				m_walkers[i]				= walker;
			}
			else
			{		
				// A dead walker revives only once it is beyond 200 units, out of range.
				if(walker.dead && walker_dist > 200)
				{
					walker.dead				= false;
					m_walkers[i]			= walker;
				}
				
				if(walker.active)
				{
					walker.active		= false;
					walker.visible		= false;
					m_walkers[i]		= walker;
					
					m_walkerObjects[i].SetActive(false);
				}
			}
		}
	}
}
