using UnityEngine;

public class PlayerSimple_Camera : MonoBehaviour
{
	// Use this for initialization
    void Start()
    {
        // Requires a child named "Camera"; Update fails without it.
        m_camera = transform.Find("Camera");
        // Camera x,z from person.
        m_camera_angle = new Vector3(0f, 0f, 0f);
        m_person_angle = new Vector3(0f, 0f, 0f);
        // Offset is applied in the body's rotated frame, 4.4 units up.
        m_camera_offset = new Vector3(0f, 4.4f, 0f);
        // Default
        m_state = Lookstate_Normal;
    }
    
    // Update is called once per frame
    void Update()
    {
        // Invoke the machine
        StateDelegate nextState = null;
        m_state(out nextState);
        m_state = nextState;
    }

    private void Lookstate_Normal(out StateDelegate nextState)
    {
        // First, rotate based on input
        Screen.lockCursor = true;
        // Horizontal input turns the body; vertical input pitches only the camera, so movement
        // stays level.
        m_person_angle.y += Input.GetAxis("TurnX");
        m_camera_angle.x = Mathf.Clamp(m_camera_angle.x - Input.GetAxis("TurnY"), -90f, 90f);

        // Do the transformations in order..
        transform.rotation = Quaternion.Euler( m_person_angle );
        // The camera pitch is applied after the body yaw, so it tilts about the body's own side
        // axis.
        m_camera.rotation = transform.rotation * Quaternion.Euler( m_camera_angle );
        m_camera.position = transform.position + transform.rotation * m_camera_offset;

        // We are done..
        nextState = Lookstate_Normal;
    }

    public delegate void StateDelegate(out StateDelegate nextState);
    StateDelegate m_state;
    protected Transform m_camera;
    protected Vector3 m_camera_angle;
    protected Vector3 m_camera_offset;
    protected Vector3 m_person_angle;
}
