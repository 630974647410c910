/*
 * Runs a camera through three shots: an orbit around the origin, then, picked at random, a
 * top-down pan or a low backward dolly along one walker-graph link, then back to the orbit.
 * m_stateTime restarts at each switch, and a new link is picked just before either path shot
 * starts.
 */
using UnityEngine;

public class worldCameraPanner : MonoBehaviour {
	private enum PannerState{
		RotateOverview,
		PathPan,
		HitchcockPathPanner
	};
	private PannerState m_state;
	private float m_stateTime;
	private int m_randomState;
	
	private walkerActors m_citySys;
	private cityWalkerNode m_nodeFrom;
	private cityWalkerNode m_nodeTo;

	// Use this for initialization
	void Start () {
		m_citySys = GameObject.FindGameObjectWithTag("Citysys").GetComponent<walkerActors>();
		m_state = PannerState.RotateOverview;
		m_stateTime = 0.0f;
		m_randomState = 0;
	}
	
	// Update is called once per frame
	void Update () {
		PannerState t_nextState = m_state;
		m_stateTime += Time.deltaTime;
		
		if( m_state == PannerState.RotateOverview ){
			// Orbits at 60 degrees per second, 300 units back at 45 degrees pitch; after 3
			// seconds, 80% of switches go to PathPan.
			transform.rotation = Quaternion.Euler(45.0f, Time.time*60.0f ,0.0f);
			transform.position = transform.rotation*Vector3.forward*-300.0f;
			camera.fieldOfView = 50.0f;
			
			if( m_stateTime > 3.0f ){
				if( UnityEngine.Random.value < 0.8f ){
					t_nextState = PannerState.PathPan;
				} else {
					t_nextState = PannerState.HitchcockPathPanner;
				}
			}
		} else if( m_state == PannerState.PathPan ){
			transform.rotation = Quaternion.Euler(90, (90*m_randomState) ,0.0f);
			camera.fieldOfView = 80.0f;
			
			// Dividing 20 by the link length moves the camera 20 units per second; a 100-unit link
			// gives 0.2 per second and ends at 0.95 after 4.75 seconds.
			float t_linkDelta = 20.0f/(m_nodeFrom.GetPathPosition()-m_nodeTo.GetPathPosition()).magnitude;
			transform.position =
				Vector3.Lerp(m_nodeFrom.GetPathPosition(),m_nodeTo.GetPathPosition(), m_stateTime*t_linkDelta)
				+ new Vector3(0.0f, 70.0f, 0.0f);
			
			// change state
			if( m_stateTime*t_linkDelta >= 0.95f ){
				t_nextState = PannerState.RotateOverview;
			}
		} else if( m_state == PannerState.HitchcockPathPanner ){
			Vector3 t_path = m_nodeFrom.GetPathPosition()-m_nodeTo.GetPathPosition();
			
			float t_linkDelta = 30.0f/t_path.magnitude;
			float t_pathProgress = m_stateTime*t_linkDelta;
			// Starts at the link midpoint and moves toward m_nodeFrom at 15 units per second while
			// facing m_nodeTo.
			transform.position =
				Vector3.Lerp(m_nodeTo.GetPathPosition(), m_nodeFrom.GetPathPosition(), t_pathProgress*0.5f+0.5f)
				+ new Vector3(0.0f, 15.0f, 0.0f);
			
			// Both branches aim forward along -t_path; within about 22 degrees of the z axis the
			// rotation goes through the left axis instead.
			if( Mathf.Abs(Vector3.Dot(Vector3.forward,t_path.normalized)) < 0.93f ){
				transform.rotation = Quaternion.FromToRotation(Vector3.forward,-t_path.normalized);
			} else {
				transform.rotation = Quaternion.FromToRotation(Vector3.left,-t_path.normalized)*Quaternion.Euler(0.0f,-90.0f,0.0f);
			}
			// FOV is 80 at one second, about 50 at 2.72 seconds, and above 80 before that.
			camera.fieldOfView = 80.0f-30.0f*Mathf.Log(m_stateTime);
			
			// change state
			if( t_pathProgress >= 0.95f ){
				t_nextState = PannerState.RotateOverview;
			}
		}
		
		// new state
		if( m_state != t_nextState ){
			m_stateTime = 0.0f;
			
			if( t_nextState == PannerState.PathPan || t_nextState == PannerState.HitchcockPathPanner ){
				// pick random link
				float t_random = Random.Range(0.0f, m_citySys.WalkerWeight);
				int i=0;
				while( i < m_citySys.WalkerNodes.Count-1 && t_random > m_citySys.WalkerNodes[i].GetWeight() ){
					t_random -= m_citySys.WalkerNodes[i].GetWeight();
					i++;
				}
				m_nodeFrom = m_citySys.WalkerNodes[i];
				
				// get random node
				t_random = Random.Range(0.0f, m_nodeFrom.GetMaxWeight());
				int j=0;
				while( j < m_nodeFrom.GetLinks().Count-1 && t_random > m_nodeFrom.GetLinks()[j].GetWeight() ){
					t_random -= m_nodeFrom.GetLinks()[j].GetWeight();
					j++;
				}
				m_nodeTo = m_nodeFrom.GetLinks()[j];
				
				m_randomState = UnityEngine.Random.Range(0,4);
			}
		}
		m_state = t_nextState;
	}
}
