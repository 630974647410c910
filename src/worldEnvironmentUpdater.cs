/*
 * Runs every frame, in the editor too, to drive the sun and two fill lights from m_timeOfDay on a
 * 0–2400 scale. It derives sun intensity, shadow and colour, the camera background, fog and
 * ambient light from the sun's height. Until a camera tagged "MainCamera" is found, each Update
 * only searches for it and returns. The three lights must be assigned.
 */
using UnityEngine;


[ExecuteInEditMode]
public class worldEnvironmentUpdater : MonoBehaviour {

	protected Camera m_camera;
	public Light m_lightSun;
	public Light m_lightSecondaryWarm;
	public Light m_lightSecondaryCold;
	public float m_timeOfDay		= 14 * 100; 
	
	public Vector3 m_planarAnglePre		= new Vector3(0, 25, 11);
	public Vector3 m_planarAnglePost	= new Vector3(0, 25, 0);
	
	public Color m_skyColor		= new Color(55.0f/ 100.0f, 70.0f/ 100.0f, 92.0f/ 100.0f);
	public Color m_warmColor	= new Color(60.0f/ 100.0f, 50.0f/ 100.0f, 30.0f/ 100.0f);
	public Color m_coldColor	= new Color(17.0f/ 100.0f, 10.0f/ 100.0f, 50.0f/ 100.0f);
	
	public Color m_skyColorNight	= new Color(5.0f/ 100.0f, 5.0f/ 100.0f, 14.0f/ 100.0f);
	public Color m_sunColorDawn		= new Color(70.0f/ 100.0f, 70.0f/ 100.0f, 20.0f/ 100.0f);
	public Color m_sunColorDusk	= new Color(80.0f/ 100.0f, 20.0f/ 100.0f, 20.0f/ 100.0f);
	
	// Use this for initialization
	void Start () {
	
		GameObject camera_object	= GameObject.FindGameObjectWithTag("MainCamera");
		if(camera_object)
			m_camera		= camera_object.camera;

	}
	
	// Update is called once per frame
	void Update () {
	
		if(!m_camera)
		{
			GameObject camera_object	= GameObject.FindGameObjectWithTag("MainCamera");
			if(camera_object)
				m_camera		= camera_object.camera;
		
			return;
		}
		
		// The sun angle is a quarter turn behind a 24-hour clock. 600 gives 0°, and the default
		// 1400 gives 120°.
		float sun_angle			= ((m_timeOfDay/2400)*360) - 90;
		
		m_lightSun.transform.rotation = Quaternion.Euler(m_planarAnglePre) * Quaternion.Euler(sun_angle, 0, 0) * Quaternion.Euler(m_planarAnglePost);
		// The fill lights keep fixed rotations relative to the sun, so they turn with it.
		m_lightSecondaryWarm.transform.rotation = m_lightSun.transform.rotation * Quaternion.Euler(-104, 13, 13);
		m_lightSecondaryCold.transform.rotation = m_lightSun.transform.rotation * Quaternion.Euler(13, 104, -13);
		
		Vector3 sun_forward		= m_lightSun.transform.forward;
		
		// Intensity rises as the sun points downward, capped at 0.6. A forward.y of -0.2 already
		// reaches the cap.
		m_lightSun.intensity 	= Mathf.Clamp(-sun_forward.y * 2 + 0.2f, 0.0f, 0.6f);
		m_lightSun.shadowStrength = Mathf.Clamp(-sun_forward.y * 4 + 0.0f, 0.0f, 1.0f);
		
		// sun_ratio is ten times the sun's downward slope. daylight saturates at 1 once forward.y
		// is at or below -0.1.
		float sun_ratio	= Mathf.Clamp(-sun_forward.y*10, -10, 10);		
		float daylight		= Mathf.Clamp(sun_ratio, 0.0f, 1.0f);
		
		// The colour goes from sky colour to white as daylight goes from 0 to 0.2. Then below
		// daylight 0.4 it is fully the dawn or dusk tint, fading out by 0.9.
		m_lightSun.color =  Color.Lerp(m_skyColor, Color.white, Mathf.Clamp(daylight*5, 0.0f, 1.0f));
		
		// The morning or evening tint is chosen by clock time, not by sun direction.
		if(m_timeOfDay < 1200)
		{
			m_lightSun.color = Color.Lerp(m_sunColorDawn, m_lightSun.color, Mathf.Clamp((daylight-0.4f)*2, 0.0f, 1.0f));
		}
		else
		{
			m_lightSun.color = Color.Lerp(m_sunColorDusk, m_lightSun.color, Mathf.Clamp((daylight-0.4f)*2, 0.0f, 1.0f));
		}
		
		m_camera.backgroundColor = Color.Lerp(m_skyColorNight, m_skyColor, daylight);
		
		if(m_timeOfDay < 1200)
		{
			// The horizon glow adds the dawn or dusk colour in full while |sun_ratio| ≤ 0.8,
			// fading out by 2.8. This covers the sun just above or below the horizon.
			m_camera.backgroundColor = Color.Lerp(m_camera.backgroundColor*0.5f + m_sunColorDawn, m_camera.backgroundColor,
				Mathf.Clamp( Mathf.Abs(sun_ratio) *0.5f - 0.4f, 0.0f, 1.0f));
		}
		else
		{
			m_camera.backgroundColor = Color.Lerp(m_camera.backgroundColor*0.5f + m_sunColorDusk, m_camera.backgroundColor,
				Mathf.Clamp( Mathf.Abs(sun_ratio) *0.5f - 0.4f, 0.0f, 1.0f));
		}
		
		RenderSettings.fog					= true;
		RenderSettings.fogMode				= FogMode.Linear;
		RenderSettings.fogStartDistance		= 10;
		// Linear fog ends at the far clip plane and takes the background colour.
		RenderSettings.fogEndDistance		= m_camera.farClipPlane;
		RenderSettings.fogColor				= m_camera.backgroundColor;
		// Ambient light is brightest when sun intensity is far from 0.4. At 0.6 the factor is 0.2
		// × 0.125 = 0.025.
		RenderSettings.ambientLight			= m_camera.backgroundColor * Mathf.Abs(0.4f - m_lightSun.intensity)*0.125f;
		
		m_lightSecondaryWarm.color = m_warmColor;
		m_lightSecondaryCold.color = m_coldColor;
		
		m_lightSecondaryWarm.intensity 			= Mathf.Clamp(m_lightSun.intensity, 0.05f, 0.3f);
		// The cold fill grows as the sun weakens, within 0.1–0.3.
		m_lightSecondaryCold.intensity 			= Mathf.Clamp(0.6f-m_lightSun.intensity, 0.1f, 0.3f);
	}
}
