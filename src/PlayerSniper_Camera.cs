/*
 * First-person mouse look run as a delegate state machine. Each Update calls the current state,
 * which hands back the next one. The single state locks the cursor, accumulates yaw on this object
 * and pitch on its child "Camera", and keeps the camera 4.4 units up in this object's rotated
 * frame.
 */
using UnityEngine;

public class PlayerSniper_Camera : MonoBehaviour {
	
	public delegate void StateDelegate (out StateDelegate nextState);
	
	private void Lookstate_Normal (out StateDelegate nextState) {
		Screen.lockCursor = true;
		
		m_person_angle.y += Input.GetAxis ("TurnX");
		// Pitch is clamped to ±90° so the view cannot flip past straight up or down; yaw grows
		// unbounded.
		m_camera_angle.x = Mathf.Clamp (m_camera_angle.x - Input.GetAxis ("TurnY"), -90f, 90f);
		
		transform.rotation = Quaternion.Euler (m_person_angle);
		m_camera.rotation = (transform.rotation * Quaternion.Euler (m_camera_angle));
		m_camera.position = transform.position + (transform.rotation * m_camera_offset);
		
		nextState = Lookstate_Normal;
	}
	
	protected Transform m_camera;
	
	protected Vector3 m_camera_angle;
	protected Vector3 m_camera_offset;
	
	protected Vector3 m_person_angle;
	
	private StateDelegate m_state;
	
	// Use this for initialization
	void Start () {
		m_camera = transform.Find ("Camera");
		
		m_camera_angle = new Vector3 (0f, 0f, 0f);
		m_person_angle = new Vector3 (0f, 0f, 0f);
		
		m_camera_offset = new Vector3 (0f, 4.4f, 0f);

		m_state = Lookstate_Normal;
	}
	
	// Update is called once per frame
	private void Update () {
		StateDelegate nextState = null;
		m_state (out nextState);
		// The state chosen by the call is used from the next frame.
		m_state = nextState;
	}
}
