using UnityEngine;

public class PlayerSimple_Movement : MonoBehaviour
{
	// Use this for initialization
    void Start()
    {
        m_state = Movestate_Walk;
    }
    
    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        // Invoke the machine
        StateDelegate nextState = null;
        m_state(out nextState);
        m_state = nextState;
    }

    private void Movestate_Walk(out StateDelegate nextState)
    {
        // Axes are swapped and X negated, so forward motion comes from MoveY.
        Vector3 moveVector = new Vector3(Input.GetAxis("MoveY"), 0f, -Input.GetAxis("MoveX"));
        // Input under 0.3 is dead zone; above it the direction is normalized so diagonals are not
        // faster.
        if (moveVector.magnitude > 0.3f)
        {
            moveVector = moveVector.normalized;
        }
        else
        {
            moveVector = Vector3.zero;
        }
        // Velocity is scaled by the fixed step: at 0.02 seconds that gives 12 units per second.
        // The vertical velocity is kept, so gravity still pulls the body down.
        rigidbody.velocity = (transform.rotation * moveVector) * Time.deltaTime * 600f + Vector3.up * rigidbody.velocity.y;

        // We are done..
        nextState = Movestate_Walk;
    }

    public delegate void StateDelegate(out StateDelegate nextState);
    StateDelegate m_state;
}
