/*
 * Lays out and animates a HUD that hangs off the player's camera. The HUD object is expected to be
 * a child of the camera, which is a child of the player carrying the stealth and movement
 * components. Each LateUpdate first moves the children recorded at Start, scaling them for field
 * of view and aspect and offsetting them by a spring-damped wobble driven by camera turning. It
 * then places indicators for text targets and enemies using that same wobble, and finally rewrites
 * the stealth and health labels. Hidden elements are parked at local -forward rather than
 * disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSniper_2D : MonoBehaviour
{
	public GameObject m_hudCircleNotifyPrefab;
	public GameObject m_hudTextNotifyPrefab;
	public GameObject m_hudPointNotifyPrefab;

	private Transform m_player;
	private Transform m_camera;

	private PlayerSniper_Movement m_playerInfo;
	private PlayerSniper_Stealth m_stealth;
	/// <summary>
	/// One entry per slot in AlienEnemy.EnemyList, matched purely by index.
	/// </summary>
	private List<indicatorTypes_t> m_indicators;
	private List<indicatorText_t> m_textIndicators;


	/// <summary>
	/// These four lists are parallel: AddToLayout appends to each, so index i in each describes the
	/// same element.
	/// </summary>
	private List<Transform> m_startTransforms;
	private List<Vector3> m_startPositions;
	private List<Vector3> m_startScalings;
	private List<ElementType> m_startTypes;
	private float m_startFoV;

	/// <summary>
	/// HUD offset in HUD-local space; z is always zeroed, x is kept within ±0.08 and y within
	/// ±0.02.
	/// </summary>
	private Vector3 m_hudWobble;
	private Vector3 m_hudWobbleVelocity;
	/// <summary>
	/// Last frame's camera world-to-local matrix, compared each frame to measure how far the camera
	/// turned.
	/// </summary>
	private Matrix4x4 m_previousCameraRotation;


	/// <summary>
	/// Static elements ignore the wobble, Noscale elements ignore field-of-view scaling of position
	/// and scale, and StaticNoscale ignores both.
	/// </summary>
	private enum ElementType
	{
		Default,
		Static,
		Noscale,
		StaticNoscale
	}

	private struct indicatorText_t
	{
		public Vector3 target;
		public TextMesh cen;
		public Transform pnt;
	};
	
	private struct indicatorTypes_t
	{
		public hudCircleIndicator top;
		public hudCircleIndicator bot;
		public TextMesh cen;
		public Transform pnt;
		/// <summary>
		/// Seconds the indicator stays visible after sight is lost; it starts at -1 so an enemy
		/// shows nothing until first seen.
		/// </summary>
		public float time;
	};

	// Use this for initialization
	void Start()
	{
		m_player = transform.parent.parent;
		m_camera = transform.parent;
		m_stealth = m_player.GetComponent<PlayerSniper_Stealth>();
		m_playerInfo = m_player.GetComponent<PlayerSniper_Movement>();

		m_startTransforms = new List<Transform>();
		m_startPositions = new List<Vector3>();
		m_startScalings = new List<Vector3>();
		m_startTypes = new List<ElementType>();

		// Only children present at Start are recorded; indicators instantiated later are never
		// added, so the layout pass does not move them.
		for (int i_child = 0; i_child < transform.childCount; i_child ++)
		{
			AddToLayout(transform.GetChild(i_child));
		}

		m_startFoV = m_camera.camera.fieldOfView;
		m_hudWobble = Vector3.zero;
		m_hudWobbleVelocity = Vector3.zero;
		// Seeds the rotation comparison so the first frame sees no turning and adds no wobble.
		m_previousCameraRotation = m_camera.transform.worldToLocalMatrix;


		m_indicators = new List<indicatorTypes_t>();
		m_textIndicators = new List<indicatorText_t>();
	}

	/// <summary>
	/// Returns the list count after adding, so the first call returns 1, one more than the
	/// indicator's index.
	/// </summary>
	public int AddTextIndicator(Vector3 n_target, string n_text)
	{
		indicatorText_t indicator = new indicatorText_t();
		indicator.cen = ((GameObject)Instantiate(m_hudTextNotifyPrefab, transform.position, transform.rotation)).GetComponent<TextMesh>();
		indicator.cen.transform.parent = transform;
		indicator.cen.text = n_text;
		
		indicator.pnt = ((GameObject)Instantiate(m_hudPointNotifyPrefab, transform.position, transform.rotation)).transform;
		indicator.pnt.transform.parent = transform;
		
		indicator.target = n_target;
		
		m_textIndicators.Add(indicator);

		return m_textIndicators.Count;
	}

	private void UpdateIndicator()
	{
		Vector3 toTarget;
		Vector3 projected;
		bool isOut;

		for (int i = 0; i < m_textIndicators.Count; i ++)
		{
			indicatorText_t textIndicator = m_textIndicators[i];
			toTarget = textIndicator.target - m_camera.position;
			// Rotates into camera space and divides by depth. For example, a camera-space offset
			// of (1, 0, 2) gives x = 0.5.
			projected = Quaternion.Inverse(m_camera.rotation) * toTarget;
			projected.x = projected.x / projected.z;
			projected.y = projected.y / projected.z;
			isOut = false;

			Vector3 screenPoint = projected;
			screenPoint.z = 0.0f;
			// Points in front within radius 0.6 keep their position. Beyond that they are pulled
			// onto the 0.6 circle: (0.8, 0.6) has magnitude 1 and becomes (0.48, 0.36).
			if (projected.z > 0)
			{
				if (screenPoint.magnitude > 0.6f)
				{
					isOut = true;
					screenPoint = 0.6f * screenPoint.normalized;
				}
			}
			else
			{
				// Behind the camera, dividing by a negative z flips the sign, so the direction is
				// negated back. A camera-space (1, 0, -1) gives x = -1, then (0.6, 0) on the right
				// edge.
				isOut = true;
				screenPoint = 0.6f * - screenPoint.normalized;
			}
			projected = screenPoint;
			projected.z = 0.0f;
			projected += m_hudWobble;

			// Text indicators appear only as edge arrows while their target is out of view. The
			// arrow's z angle is 90° minus the direction's angle, e.g. 90° for a target straight
			// to the right.
			if (isOut)
			{
				textIndicator.cen.transform.localPosition = projected;
				textIndicator.pnt.transform.localPosition = projected + new Vector3(0f, 0f, 0.02f);
				textIndicator.pnt.transform.localRotation = Quaternion.Euler(0f, 180f, 90f - Mathf.Rad2Deg * Mathf.Atan2(projected.y, projected.x));
			}
			else
			{
				textIndicator.cen.transform.localPosition = - Vector3.forward;
				textIndicator.pnt.transform.localPosition = - Vector3.forward;
			}
		}

		// With no enemies the method returns before enemy indicators are touched, leaving them
		// wherever they last were.
		if (AlienEnemy.EnemyList.Count <= 0)
		{
			return;
		}

		// Indicators are built once, on the first frame with enemies. Enemies beyond that initial
		// count never get one, because the loop below runs over m_indicators.
		if (m_indicators.Count <= 0)
		{
			for (int i = 0; i < AlienEnemy.EnemyList.Count; i ++)
			{
				indicatorTypes_t indicator = new indicatorTypes_t();
				indicator.top = ((GameObject)Instantiate(m_hudCircleNotifyPrefab, transform.position, transform.rotation)).GetComponent<hudCircleIndicator>();
				indicator.top.transform.parent = transform;
				
				indicator.bot = ((GameObject)Instantiate(m_hudCircleNotifyPrefab, transform.position, transform.rotation)).GetComponent<hudCircleIndicator>();
				indicator.bot.transform.parent = transform;
				
				indicator.cen = ((GameObject)Instantiate(m_hudTextNotifyPrefab, transform.position, transform.rotation)).GetComponent<TextMesh>();
				indicator.cen.transform.parent = transform;
				
				indicator.pnt = ((GameObject)Instantiate(m_hudPointNotifyPrefab, transform.position, transform.rotation)).transform;
				indicator.pnt.transform.parent = transform;

				indicator.time = -1.0f;

				m_indicators.Add(indicator);
			}
		}

		for (int i_indicator = 0; i_indicator < m_indicators.Count; i_indicator ++)
		{
			if (i_indicator >= AlienEnemy.EnemyList.Count || AlienEnemy.EnemyList[i_indicator] == null)
			{
				m_indicators[i_indicator].top.transform.localPosition = - Vector3.forward;
				m_indicators[i_indicator].bot.transform.localPosition = - Vector3.forward;
				m_indicators[i_indicator].cen.transform.localPosition = - Vector3.forward;
				m_indicators[i_indicator].pnt.transform.localPosition = - Vector3.forward;
			}
			else
			{
				AlienEnemy enemy = AlienEnemy.EnemyList[i_indicator];
				toTarget = enemy.LookAt.origin - m_camera.position;

				indicatorTypes_t indicator = m_indicators[i_indicator];

				// A clear ray under mask 256 resets the timer to 3 seconds. A blocked one counts
				// it down, so the marker lingers about 3 seconds after the enemy goes out of
				// sight.
				if (!Physics.Raycast(m_camera.position, toTarget.normalized, toTarget.magnitude, 256))
				{
					indicator.time = 3.0f;
				}
				else
				{
					indicator.time -= Time.deltaTime;
				}
				// The struct from the list is a copy, so the changed timer must be written back.
				m_indicators[i_indicator] = indicator;

				if (indicator.time <= 0.0f)
				{
					m_indicators[i_indicator].top.transform.localPosition = - Vector3.forward;
					m_indicators[i_indicator].bot.transform.localPosition = - Vector3.forward;
					m_indicators[i_indicator].cen.transform.localPosition = - Vector3.forward;
					m_indicators[i_indicator].pnt.transform.localPosition = - Vector3.forward;
				}
				else
				{
					projected = Quaternion.Inverse(m_camera.rotation) * toTarget;
					projected.x = projected.x / projected.z;
					projected.y = projected.y / projected.z;
					isOut = false;

					Vector3 screenPoint = projected;
					screenPoint.z = 0.0f;
					if (projected.z > 0f)
					{
						if (screenPoint.magnitude > 0.6f)
						{
							isOut = true;
							screenPoint = 0.6f * screenPoint.normalized;
						}
					}
					else
					{
						isOut = true;
						screenPoint = 0.6f * - screenPoint.normalized;
					}

					projected = screenPoint;
					projected.z = 0.0f;
					projected += m_hudWobble;
					
					m_indicators[i_indicator].top.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
					m_indicators[i_indicator].top.transform.localPosition = projected;
					
					m_indicators[i_indicator].bot.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
					m_indicators[i_indicator].bot.transform.localPosition = projected;
					
					m_indicators[i_indicator].cen.transform.localPosition = projected;
					
					m_indicators[i_indicator].bot.GetComponent<LineRenderer>().SetColors(Color.red, Color.red);
					
					if (isOut)
					{
						m_indicators[i_indicator].pnt.transform.localPosition = projected + new Vector3(0f, 0f, 0.02f);
						m_indicators[i_indicator].pnt.transform.localRotation = Quaternion.Euler(0f, 180f, 90f - Mathf.Rad2Deg * Mathf.Atan2(projected.y, projected.x));
					}
					else
					{
						m_indicators[i_indicator].pnt.transform.localPosition = - Vector3.forward;
					}

					
					// Suspicion is split over two half rings. From 0 to 1 it fills the top, and
					// from 1 to 2 the bottom; a suspicion of 1.5 gives top 0.5 and bottom 0.25.
					m_indicators[i_indicator].top.m_fillPercentage = Mathf.Clamp(enemy.ThinkSuspicion, 0.0f, 1.0f) * 0.5f;
					m_indicators[i_indicator].top.m_startOffset = - 0.25f;
					
					
					m_indicators[i_indicator].bot.m_fillPercentage = Mathf.Clamp(enemy.ThinkSuspicion - 1, 0.0f, 1.0f) * 0.5f;
					m_indicators[i_indicator].bot.m_startOffset = 0.25f;

					// "?" shows below a suspicion of 1 and "!" from 1 upward, matching the point
					// where the bottom ring starts filling.
					if (enemy.ThinkSuspicion < 1.0f)
					{
						m_indicators[i_indicator].cen.text = "?";
					}
					else
					{
						m_indicators[i_indicator].cen.text = "!";
					}
				}
			}
		}
	}

	// Update is called once per frame
	void LateUpdate()
	{
		// Layout runs first so the indicators use this frame's wobble.
		UpdateUI_Layout();
		UpdateIndicator();

		// Children are looked up by name every frame, and each threshold chain checks from the
		// highest value down, so the first match wins.
		TextMesh label = transform.Find("textShadow").GetComponent<TextMesh>();
		if (m_stealth.LightWeight > 0.75f)
		{
			label.text = "IN LIGHT";
		}
		else if (m_stealth.LightWeight > 0.25f)
		{
			label.text = "PARTIAL LIGHT";
		}
		else if (m_stealth.LightWeight > -0.25f)
		{
			label.text = "PARTIAL SHADOW";
		}
		else
		{
			label.text = "IN SHADOW";
		}

		label = transform.Find("textCrowd").GetComponent<TextMesh>();
		if (m_stealth.CrowdWeight > 0.45f)
		{
			label.text = "ALONE";
		}
		else if (m_stealth.CrowdWeight > -0.3f)
		{
			label.text = "NOT-SO-ALONE";
		}
		else if (m_stealth.CrowdWeight > -0.75f)
		{
			label.text = "ORDINARY";
		}
		else
		{
			label.text = "SHEEPLE";
		}

		label = transform.Find("textNotice").GetComponent<TextMesh>();
		if (m_stealth.NoticeValue > 0.5f)
		{
			label.text = "PRACTICALLY NAKED";
		}
		else if (m_stealth.NoticeValue > 0.0f)
		{
			label.text = "NOTICABLE";
		}
		else if (m_stealth.NoticeValue > - 0.5f)
		{
			label.text = "INCOGNITO";
		}
		else
		{
			label.text = "INVISIBLE";
		}

		Renderer deadEffect = transform.Find("deadColorEffect").GetComponent<Renderer>();
		Color deadColor = deadEffect.material.color;
		// Alpha rises as health falls: 100 gives 0 and 50 gives 0.5. Negative health pushes it
		// above 1.
		deadColor.a = 1 - m_playerInfo.Health / 100.0f;
		deadEffect.material.color = deadColor;

		label = transform.Find("textDead").GetComponent<TextMesh>();
		if (! m_playerInfo.isDead)
		{
			if (m_playerInfo.Health < 50f)
			{
				label.text = "ALSO HURT";
			}
			else
			{
				label.text = string.Empty;
			}

		}
		else
		{
			if (m_playerInfo.Health > -40f)
			{
				label.text = "ALSO DEAD";
			}
			else if (m_playerInfo.Health > -70f)
			{
				label.text = "DEFINITELY DEAD";
			}
			else
			{
				label.text = "REALLY QUITE LITERALLY DEAD";
			}
		}
	}

	public void AddToLayout(Transform n_uiElement)
	{
		m_startTransforms.Add(n_uiElement);
		m_startPositions.Add(n_uiElement.localPosition);
		m_startScalings.Add(n_uiElement.localScale);
		// Tags are checked in order, and any other tag falls back to Default.
		if (n_uiElement.tag == "HudStatic")
		{
			m_startTypes.Add(ElementType.Static);
		}
		else if (n_uiElement.tag == "HudNoscale")
		{
			m_startTypes.Add(ElementType.Noscale);
		}
		else if (n_uiElement.tag == "HudStaticNoscale")
		{
			m_startTypes.Add(ElementType.StaticNoscale);
		}
		else
		{
			m_startTypes.Add(ElementType.Default);
		}
	}

	private void UpdateUI_Layout()
	{
		// Combines last frame's world-to-local with this frame's local-to-world, so with no motion
		// delta is the identity.
		Matrix4x4 delta = m_previousCameraRotation * m_camera.transform.worldToLocalMatrix.inverse;
		delta.SetColumn(3, delta.GetColumn(3) * 0.1f); // REDUCING IMPACT OF DISPLACEMENTS
		// With no motion, the transformed forward is (0, 0, 1), whose z is discarded, so only
		// turning produces x/y that nudge the wobble, opposite to the turn.
		m_hudWobble -= delta.MultiplyPoint(Vector3.forward) * 0.005f;
		m_hudWobble.z = 0f;
		m_previousCameraRotation = m_camera.transform.worldToLocalMatrix;

		// Damped spring: position integrates velocity and is clamped, friction takes 8 units/s off
		// the speed, a pull of 200 × offset draws it back to centre, and speed is capped at 40.
		m_hudWobble += m_hudWobbleVelocity * Time.deltaTime;
		m_hudWobble.x = Mathf.Min(0.08f, Mathf.Abs(m_hudWobble.x)) * Mathf.Sign(m_hudWobble.x);
		m_hudWobble.y = Mathf.Min(0.02f, Mathf.Abs(m_hudWobble.y)) * Mathf.Sign(m_hudWobble.y);

		m_hudWobbleVelocity = m_hudWobbleVelocity.normalized * Mathf.Max(0.0f, m_hudWobbleVelocity.magnitude - 8.0f * Time.deltaTime);
		m_hudWobbleVelocity -= m_hudWobble * 200.0f * Time.deltaTime;
		m_hudWobbleVelocity = m_hudWobbleVelocity.normalized * Mathf.Min(40f, m_hudWobbleVelocity.magnitude);

		bool isAdjust = false;
		// Ratio of the half-angle tangents of current and starting FoV. Zooming from 60° to 30°
		// gives tan 15° / tan 30° ≈ 0.46, shrinking the HUD with the view.
		float fovscale = Mathf.Tan(m_camera.camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Tan(m_startFoV * 0.5f * Mathf.Deg2Rad);
		float screenw = Screen.width / 1280f;
		float screenh = Screen.height / 720f;
		float screenScale = Mathf.Min(screenw, screenh);
		// Aspect relative to 16:9: 1920×1080 gives 1 and 2560×1080 about 1.33. Below, x stretching
		// is capped at 2.5.
		float aspect = (float) Screen.width / Screen.height / 1.77777778f;

		for (int i_layout = 0; i_layout < m_startTransforms.Count; i_layout ++)
		{
			// Elements destroyed since Start are skipped rather than removed, keeping the parallel
			// lists aligned.
			if (m_startTransforms[i_layout] == null)
			{
				continue;
			}

			Vector3 layout = m_startPositions[i_layout];
			if (m_startTypes[i_layout] != ElementType.Static && m_startTypes[i_layout] != ElementType.StaticNoscale)
			{
				layout += m_hudWobble;
			}
			// Horizontal stretching for aspect applies to every element type, including static
			// ones.
			layout.x *= Mathf.Min(aspect, 2.5f);

			if (m_startTypes[i_layout] != ElementType.Noscale && m_startTypes[i_layout] != ElementType.StaticNoscale)
			{
				layout *= fovscale;
			}
			m_startTransforms[i_layout].localPosition = layout;
			if (m_startTypes[i_layout] != ElementType.Noscale && m_startTypes[i_layout] != ElementType.StaticNoscale)
			{
				Vector3 scale = m_startScalings[i_layout];
				if (isAdjust)
				{
					scale *= fovscale / screenScale;
				}
				else
				{
					scale *= fovscale;
				}
				m_startTransforms[i_layout].localScale = scale;
			}
		}
	}
}
