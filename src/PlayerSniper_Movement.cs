using UnityEngine;

/// <summary>
/// Player controller: looks as PlayerSniper_Camera does, with its fields, leaves the walking to
/// PlayerSimple_Movement, and takes over from it on ladders and in death.
/// </summary>
public class PlayerSniper_Movement : PlayerSniper_Camera
{
    // Use this for initialization
    void Start()
    {
        // Requires the children "Camera" and "Rifle" and a PlayerSimple_Movement beside this.
        m_camera = transform.Find("Camera");
        m_rifle = transform.Find("Rifle").GetComponent<PlayerSniper_Rifle>();
        m_walking = GetComponent<PlayerSimple_Movement>();
        m_ladders = FindObjectsOfType<ladderBehavior>();
        // The body keeps the heading the level gave it; the camera starts level.
        m_camera_angle = new Vector3(0f, 0f, 0f);
        m_person_angle = new Vector3(0f, transform.eulerAngles.y, 0f);
        m_camera_offset = new Vector3(0f, 4.4f, 0f);
        m_punch = Vector3.zero;
        m_turnSpeed = 1f;
        m_startFoV = m_camera.camera.fieldOfView;
        // Default
        m_state = Movestate_Walk;
    }

    // Update is called once per frame
    void Update()
    {
        // Invoke the machine
        StateDelegate nextState = null;
        m_state(out nextState);
        m_state = nextState;

        // The rifle's zoom is an offset on the starting field of view.
        m_camera.camera.fieldOfView = m_startFoV + m_zoomOffset;
    }

    private void Movestate_Walk(out StateDelegate nextState)
    {
        if (isDead)
        {
            // Stop at once, before the next physics step walks on
            Movestate_Dead(out nextState);
            return;
        }
        UpdateHolster();

        // PlayerSimple_Movement walks; coming within 1.5 flat units of a ladder's foot or top
        // gets the player on it.
        nextState = Movestate_Walk;
        foreach (ladderBehavior ladder in m_ladders)
        {
            Vector3 foot = ladder.transform.position + ladder.m_ladderStart;
            Vector3 top = ladder.transform.position + ladder.m_ladderEnd;
            if (FlatDistance(foot) < 1.5f || FlatDistance(top) < 1.5f)
            {
                // Start from the player's own height along the ladder.
                m_ladder = ladder;
                m_ladder_position = Mathf.Clamp(Vector3.Dot(transform.position - foot, (top - foot).normalized), 0f, (top - foot).magnitude);
                m_walking.enabled = false;
                m_rifle.SetHoldState(PlayerSniper_Rifle.HoldState.BUSY);
                nextState = Movestate_Ladder;
                break;
            }
        }

        UpdateLook();
    }

    private void Movestate_Ladder(out StateDelegate nextState)
    {
        if (isDead)
        {
            // Stop at once, before the next physics step walks on
            Movestate_Dead(out nextState);
            return;
        }
        UpdateHolster();
        rigidbody.velocity = Vector3.zero;

        // Forward input (MoveX below 0, as PlayerSimple_Movement reads it) climbs up, backward
        // climbs down, at its walking speed of 12 units per second, with the same dead zone.
        float climb = -Input.GetAxis("MoveX");
        if (Mathf.Abs(climb) > 0.3f)
        {
            m_ladder_position += Mathf.Sign(climb) * 12f * Time.deltaTime;
        }

        Vector3 foot = m_ladder.transform.position + m_ladder.m_ladderStart;
        Vector3 top = m_ladder.transform.position + m_ladder.m_ladderEnd;
        if (m_ladder_position > (top - foot).magnitude)
        {
            // Off the top onto the roof behind the ladder
            GetOffLadder(top - m_ladder.m_wallNormal * 2f);
            nextState = Movestate_Walk;
        }
        else if (m_ladder_position < 0f)
        {
            // Off the foot, out from the wall
            GetOffLadder(foot + m_ladder.m_wallNormal * 2f);
            nextState = Movestate_Walk;
        }
        else
        {
            transform.position = foot + (top - foot).normalized * m_ladder_position;
            nextState = Movestate_Ladder;
        }

        UpdateLook();
    }

    private void Movestate_Dead(out StateDelegate nextState)
    {
        // No walking and no looking; the body stays where it fell.
        m_walking.enabled = false;
        rigidbody.velocity = Vector3.zero;

        nextState = Movestate_Dead;
    }

    private void GetOffLadder(Vector3 n_position)
    {
        transform.position = n_position;
        m_ladder = null;
        m_walking.enabled = true;
        m_rifle.SetHoldState(PlayerSniper_Rifle.HoldState.RELAX);
    }

    private void UpdateLook()
    {
        Screen.lockCursor = true;
        // Mouse input, plus joystick input per frame as the rifle's bolt reads it, both slowed
        // by the turn speed.
        m_person_angle.y += (Input.GetAxis("TurnX") + Input.GetAxis("TurnX_JS") * Time.deltaTime * 100f) * m_turnSpeed;
        m_camera_angle.x = Mathf.Clamp(m_camera_angle.x - (Input.GetAxis("TurnY") + Input.GetAxis("TurnY_JS") * Time.deltaTime * 100f) * m_turnSpeed, -90f, 90f);

        // The turn lock keeps pitch and yaw together within 10 degrees of where it went on.
        if (m_turnPersist)
        {
            Vector3 turn = new Vector3(m_camera_angle.x, m_person_angle.y, 0f) - m_persist_angle;
            turn = turn.normalized * Mathf.Min(10f, turn.magnitude);
            m_camera_angle.x = m_persist_angle.x + turn.x;
            m_person_angle.y = m_persist_angle.y + turn.y;
        }

        // The punch returns to nothing at a steady rate, half a second after the last one.
        m_punch = m_punch.normalized * Mathf.Max(0f, m_punch.magnitude - m_punch_return * Time.deltaTime);

        // Do the transformations in order, as PlayerSniper_Camera does.
        transform.rotation = Quaternion.Euler(m_person_angle);
        m_camera.rotation = transform.rotation * Quaternion.Euler(m_camera_angle + m_punch);
        m_camera.position = transform.position + transform.rotation * m_camera_offset;
    }

    private void UpdateHolster()
    {
        // Pressing Holster (crossing 0.5 upward) puts the rifle away or draws it.
        float holster = Input.GetAxis("Holster");
        if (holster > 0.5f && m_holster_axis <= 0.5f)
        {
            m_rifle.SetHolstered(!m_rifle.GetHolstered());
        }
        m_holster_axis = holster;
    }

    private float FlatDistance(Vector3 n_point)
    {
        Vector3 delta = n_point - transform.position;
        delta.y = 0f;
        return delta.magnitude;
    }

    public float Health
    {
        get { return m_health; }
        set { m_health = value; }
    }

    public bool isDead
    {
        get { return m_health <= 0f; }
    }

    public Ray EyeRay
    {
        get { return new Ray(m_camera.position, m_camera.forward); }
    }

    public void SetTurnSpeed(float n_speed)
    {
        m_turnSpeed = n_speed;
    }

    public void SetTurnPersist(bool n_persist)
    {
        // The lock remembers the view only when it goes on, not on every call.
        if (n_persist && !m_turnPersist)
        {
            m_persist_angle = new Vector3(m_camera_angle.x, m_person_angle.y, 0f);
        }
        m_turnPersist = n_persist;
    }

    public void SetZoomOffset(float n_offset)
    {
        m_zoomOffset = n_offset;
    }

    public void PunchView(Vector3 n_degrees)
    {
        m_punch += n_degrees;
        m_punch_return = m_punch.magnitude * 2f;
    }

    public void KickView(Vector3 n_degrees)
    {
        // Pitch and roll go to the camera, yaw to the body; neither springs back.
        m_camera_angle.x += n_degrees.x;
        m_camera_angle.z += n_degrees.z;
        m_person_angle.y += n_degrees.y;
    }

    public bool GetBeingNormal()
    {
        // Climbing a ladder is not how people in a crowd move.
        return m_ladder == null;
    }

    public float GetPlayerHeight()
    {
        return m_camera_offset.y;
    }

    StateDelegate m_state;

    PlayerSniper_Rifle m_rifle;
    PlayerSimple_Movement m_walking;
    float m_health = 100f;
    float m_holster_axis;

    // View settings from the rifle
    float m_turnSpeed;
    bool m_turnPersist;
    Vector3 m_persist_angle;
    float m_zoomOffset;
    float m_startFoV;
    Vector3 m_punch;
    float m_punch_return;

    // Ladders
    ladderBehavior[] m_ladders;
    ladderBehavior m_ladder;
    float m_ladder_position;
}
