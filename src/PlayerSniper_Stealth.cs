/*
 * Scores each frame how visible the player is: an activity value from height, movement and rifle
 * stance, a light weight from blocked sun rays and a crowd weight from nearby walkers. The light
 * and crowd weights average into the notice value, and a dead player gets -1 for both activity and
 * notice.
 */
using UnityEngine;

public class PlayerSniper_Stealth : MonoBehaviour {
	// weighing
	private float m_lightWeight;
	private float m_crowdWeight;
	private float m_noticeValue;
	private float m_activityValue;
	
	public float LightWeight {
		get { return m_lightWeight; }
	}
	public float CrowdWeight {
		get { return m_crowdWeight; }
	}
	public float NoticeValue {
		get { return m_noticeValue; }
	}
	public float ActivityValue {
		get { return m_activityValue; }
	}
	
	// dependencies
	private PlayerSniper_Movement m_movement;
	private PlayerSniper_Rifle m_rifle;
	private worldEnvironmentUpdater Environment;
	private walkerActors WalkerManager;
	
	public Ray GetLookRay(){
		Ray t_returnValue = new Ray();
		
		if( m_movement ){
			t_returnValue = m_movement.EyeRay;
		} else {
			t_returnValue.origin = transform.position;
			t_returnValue.direction = transform.forward;
		}
		
		return t_returnValue;
	}
	
	// Use this for initialization
	void Start () {
		// Needs a child named "Rifle" and scene objects tagged "Lightsys" and "Citysys"; Update
		// uses all four references without checks.
		m_movement = transform.GetComponent<PlayerSniper_Movement>();
		m_rifle = transform.Find ("Rifle").GetComponent<PlayerSniper_Rifle>();
		
		Environment = GameObject.FindGameObjectWithTag("Lightsys").GetComponent<worldEnvironmentUpdater>();
		WalkerManager = GameObject.FindGameObjectWithTag("Citysys").GetComponent<walkerActors>();
	}
	
	// Update is called once per frame
	void Update () {
		// check what kind of action we do
		m_activityValue = 0;
		// Height above 20 or non-normal movement adds 1 (not both), an unholstered rifle 2, and
		// the SCOPE hold state 4, so the value runs 0 to 7.
		if( transform.position.y > 20.0f ){
			m_activityValue += 1.0f;
		} else if( !m_movement.GetBeingNormal() ){
			m_activityValue += 1.0f;
		}
		if( !m_rifle.GetHolstered() ){
			m_activityValue += 2.0f;
		}
		if( m_rifle.GetHoldState() == PlayerSniper_Rifle.HoldState.SCOPE ){
			m_activityValue += 4.0f;
		}
		
		// check what data we need for detection evaluation
		if( m_movement.isDead ){
			m_activityValue = -1.0f; // allow escape
		}
		
		// check if we are hidden from light
		float t_playerHeight = m_movement.GetPlayerHeight();
		Vector3 t_sunDirection = -Environment.m_lightSun.transform.forward;
		int t_rayHits = 0;
		
		// sample points along the player's height
		Vector3 t_raypos;
		RaycastHit t_rayhit;
		
		// Four samples spaced in thirds from 0.1 up to the player height, cast toward the sun on
		// layer mask 256; more blocked rays mean a lower weight.
		for( int i=0; i<4; i++){
			t_raypos = transform.position+new Vector3(0.0f,0.1f+((t_playerHeight-0.1f)*(i/3.0f)),0.0f);
			
			if( Physics.Raycast(t_raypos, t_sunDirection, out t_rayhit, 1000.0f, 256) ){
				t_rayHits++;
			}
		}
		if( t_rayHits == 0 || t_rayHits == 1){
			m_lightWeight = 1.0f;
		} else if( t_rayHits == 2 ){
			m_lightWeight = 0.5f;
		} else if( t_rayHits == 3 ){
			m_lightWeight = 0.0f;
		} else if( t_rayHits == 4 ){
			m_lightWeight = -0.5f;
		}
		
		// check if we are hidden from walkers
		int t_walkersNearby = WalkerManager.GetWalkerCountNearCamera(9.0f);
		if( t_walkersNearby <= 0 ){
			m_crowdWeight = 1.0f;
		} else if( t_walkersNearby <= 3 ){
			m_crowdWeight = -0.1f;
		} else if( t_walkersNearby <= 6 ){
			m_crowdWeight = -0.5f;
		} else {
			m_crowdWeight = -1.0f;
		}
		
		// compile into totalv value
		m_noticeValue = ( m_lightWeight + m_crowdWeight ) * 0.5f;
		if( m_movement.isDead ){
			m_noticeValue = -1.0f; // allow escape
		}
	}
}
