using UnityEngine;

/// <summary>
/// Moves along its forward axis each frame; a raycast one step long stands in for a collider, so
/// fast shots cannot skip past thin targets between frames.
/// </summary>
public class enemyProjectile : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		RaycastHit hit;
		// Only layers 8, 9 and 13 stop the shot; anything on other layers is passed through.
		if(Physics.Raycast(transform.position, transform.forward, out hit, m_Speed * Time.deltaTime, (1 << 8) | (1 << 9) | (1 << 13)))
		{
			// Move to point of contact
			transform.position = hit.point;

			// Check if hit the player
			bool bBloodEffect = false;
			PlayerSniper_Movement movement = hit.transform.GetComponent<PlayerSniper_Movement>();
			if(movement)
			{
				movement.Health -= m_damage;
				bBloodEffect = true;
			}
			else if(hit.transform.parent)
			{
				// A walker hit lands on a child two levels below the walkerActors root, so the
				// grandparent is searched and the direct parent is handed to KillWalker.
				Transform parentTransform = hit.transform.parent.parent;
				if(parentTransform)
				{
					walkerActors walker = parentTransform.GetComponent<walkerActors>();
					if(walker)
					{
						walker.KillWalker(hit.transform.parent.gameObject);
						bBloodEffect = true;
					}
				}
			}

			// Create an impact effect
			if(bBloodEffect)
			{
				if(m_impactEffectBlood)
				{
					GameObject impactEffect = (GameObject)Instantiate(m_impactEffectBlood, transform.position, Quaternion.FromToRotation(Vector3.forward, hit.normal));
					impactEffect.name = "impactEffect";
					Destroy(impactEffect, 5f);
				}
			}
			else
			{
				if(m_impactEffect)
				{
					GameObject impactEffect = (GameObject)Instantiate(m_impactEffect, transform.position, Quaternion.FromToRotation(Vector3.forward, hit.normal));
					impactEffect.name = "impactEffect";
					Destroy(impactEffect, 4f);
				}
			}

			// Free up any trails
			// Backward by index, so detaching a trail does not skip the child after it
			for(int child = transform.childCount - 1; child >= 0; --child)
			{
				Transform leaveBehind = transform.GetChild(child);
				if(leaveBehind.particleSystem)
				{
					leaveBehind.particleSystem.enableEmission = false;
					Destroy(leaveBehind.gameObject, 3f);
					// Detached so the particles keep drawing after this object is destroyed; the
					// timed destroy removes them later.
					leaveBehind.parent = null;
				}
				else if(leaveBehind.GetComponent<TrailRenderer>())
				{
					leaveBehind.GetComponent<TrailRenderer>().autodestruct	= true;
				}
				else
				{
					Destroy(leaveBehind.gameObject);
				}
			}

			// All done
			Destroy(gameObject);
		}
		else
		{
			// Move forward
			transform.position += transform.forward * m_Speed * Time.deltaTime;
		}
	}

	// Collision
	public GameObject m_impactEffect;
	public GameObject m_impactEffectBlood;

	// Configuration
	public float m_Speed = 20f;
	public float m_damage = 40f;
}
