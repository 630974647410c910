using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An alien guard: it grows suspicious while it sees the player, shoots once it is sure, and dies
/// when its AlienCore is shot.
/// </summary>
public class AlienEnemy : MonoBehaviour
{
    // Every alien of the level in the order it started; a dead one leaves a null slot, so the HUD
    // indicators keep matching.
    public static List<AlienEnemy> EnemyList = new List<AlienEnemy>();

    public static void ResetState()
    {
        EnemyList.Clear();
    }

    // Use this for initialization
    void Start()
    {
        EnemyList.Add(this);
        m_core = GetComponent<AlienCore>();

        GameObject player = GameObject.FindWithTag("PlayerSniper");
        m_player = player.transform;
        m_playerMovement = player.GetComponent<PlayerSniper_Movement>();
        m_playerStealth = player.GetComponent<PlayerSniper_Stealth>();
        m_suspicion = 0f;
        m_fireTime = 0f;
    }

    public void SetAsCommander()
    {
        renderer.material.color = m_commanderColor;
    }

    public Ray LookAt
    {
        get
        {
            Vector3 eyes = transform.position + Vector3.up * m_eyeHeight;
            // Once suspicious it watches the player's eyes instead of looking ahead.
            if (m_suspicion >= 1f)
            {
                return new Ray(eyes, m_playerMovement.EyeRay.origin - eyes);
            }
            return new Ray(eyes, transform.forward);
        }
    }

    public float ThinkSuspicion
    {
        get { return m_suspicion; }
    }

    // Update is called once per frame
    void Update()
    {
        // Shot: the body stays, but this component goes and its EnemyList slot becomes null.
        if (m_core.Shot)
        {
            // GameplayHunter still reads a dead alien's suspicion; it has nobody in sight.
            m_suspicion = 0f;
            Destroy(this);
            return;
        }

        // It sees the player's eyes when they are near, within 60 degrees of its forward, and no
        // building stands between.
        Vector3 eyes = transform.position + Vector3.up * m_eyeHeight;
        Vector3 toPlayer = m_playerMovement.EyeRay.origin - eyes;
        bool bSees = toPlayer.magnitude < m_viewDistance
            && Vector3.Dot(transform.forward, toPlayer.normalized) >= 0.5f
            && !Physics.Raycast(eyes, toPlayer.normalized, toPlayer.magnitude, 1 << 8);

        // The player's stealth score drives it; a dead player scores -1 twice, so it falls.
        if (bSees)
        {
            m_suspicion += (m_playerStealth.ActivityValue + m_playerStealth.NoticeValue) * Time.deltaTime * m_suspicionRate;
        }
        else
        {
            m_suspicion -= 0.25f * Time.deltaTime;
        }
        m_suspicion = Mathf.Clamp(m_suspicion, 0f, 3f);

        // Sure of the player: shoot at the chest, no more often than every m_fireDelay seconds.
        m_fireTime = Mathf.Max(0f, m_fireTime - Time.deltaTime);
        if (bSees && m_suspicion >= 2f && m_fireTime <= 0f)
        {
            m_fireTime = m_fireDelay;
            Vector3 chest = m_player.position + Vector3.up * 2.5f;
            Instantiate(m_projectile, eyes, Quaternion.LookRotation(chest - eyes));
            SoundPlayer.playOneShot(m_sndFire, eyes);
        }
    }

    // Level settings
    public bool m_canBeCommander = true;
    public bool m_borderPatrol = false;
    public Color m_commanderColor = Color.red;
    public float m_eyeHeight = 5f;
    public float m_viewDistance = 100f;
    public float m_suspicionRate = 0.5f;

    // Shooting
    public GameObject m_projectile;
    public AudioClip m_sndFire;
    public float m_fireDelay = 2f;
    float m_fireTime;

    float m_suspicion;
    AlienCore m_core;
    Transform m_player;
    PlayerSniper_Movement m_playerMovement;
    PlayerSniper_Stealth m_playerStealth;
}
