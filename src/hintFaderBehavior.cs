using UnityEngine;

public class hintFaderBehavior : MonoBehaviour {
	// state
	private static bool st_visible = true;
	private Transform m_player;
	private TextMesh m_text;
	private bool m_fadeIn;
	private bool m_fadeOut;
	
	// Use this for initialization
	void Start () {
		m_player = GameObject.FindWithTag("PlayerSniper").transform;
		m_text = GetComponent<TextMesh>();
		Color t_color = m_text.color;
		t_color.a = 0.0f;
		m_text.color = t_color;
		m_fadeIn = false;
		m_fadeOut = false;
	}
	
	// Update is called once per frame
	void Update () {
		// m_fadeIn keeps this hint running after another one clears st_visible, so a fade already
		// under way can finish.
		if( st_visible || m_fadeIn ){
			if( !m_fadeIn ){
				// show self.
				Vector3 t_vector = m_player.position-transform.position;
				if( t_vector.magnitude < 35.0f ){
					m_fadeIn = true;
				}
			}
			
			if( m_fadeIn && !m_fadeOut ){
				// fade in
				Color t_color = m_text.color;
				t_color.a = Mathf.Min(1.0f, t_color.a+2.0f*Time.deltaTime);
				m_text.color = t_color;
				
				// The hint fades in from 35 units away and starts fading out once the player comes
				// within 17 units; the whole fade takes about half a second each way.
				if( (m_player.position-transform.position).magnitude < 17.0f ){
					m_fadeOut = true;
				}
			}
			
			if( m_fadeOut ){
				// fade out
				Color t_color = m_text.color;
				t_color.a = Mathf.Max(0.0f, t_color.a-2.0f*Time.deltaTime);
				m_text.color = t_color;
				
				if( t_color.a < 0.01f ){
					st_visible = false;
					t_color.a = 0.0f;
					m_text.color = t_color;
					renderer.enabled = false;
				}
			}
		}
	}
}
