using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission flow as a per-frame state machine: Start, Seek, Kill, EscapeStart, Escape, then Gameend
/// or Gamefail, which reload the level.
/// </summary>
public class GameplayHunter : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        m_state = State_Start;

        // Find the main camera
        m_commanders = new List<AlienEnemy>();
        m_commanderNotifications = new List<GameObject>();
        m_cameraCanvas = GameObject.FindWithTag("MainCamera").transform.Find("Canvas");

        m_players = new List<PlayerSniper_Movement>();
        // Assumes the main camera is a child of the player object; the list holds only this one
        // player.
        m_players.Add(GameObject.FindWithTag("MainCamera").transform.parent.GetComponent<PlayerSniper_Movement>());
        m_playerHud = GameObject.FindWithTag("MainCamera").transform.Find("Canvas").GetComponent<PlayerSniper_2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Invoke the machine
        StateDelegate nextState = null;
        // Each state must assign its successor, or the next frame calls a null delegate.
        m_state(out nextState);
        m_state = nextState;
    }

    void State_Start(out StateDelegate o_state)
    {
        // Randomly mark a number of enemies as commanders
        List<AlienEnemy> enemyList = AlienEnemy.EnemyList;
        // Enemies may not have registered yet on the first frame, so this state repeats until the
        // list is filled.
        if(enemyList.Count == 0)
        {
            // Reset game state
            AlienEnemy.ResetState();

            // Stop level start
            Time.timeScale = 0.5f;
            o_state = State_Start;
            return;
        }
        // Only advances on a pick not made before, and stops at the number of enemies that can be
        // commanders when there are fewer than m_commanderCount.
        List<AlienEnemy> candidates = enemyList.FindAll(enemy => enemy.m_canBeCommander && !enemy.m_borderPatrol);
        for (int current = 0; current < Mathf.Min(m_commanderCount, candidates.Count); )
        {
            int randomIndex = Random.Range(0, candidates.Count);
            if(!m_commanders.Contains(candidates[randomIndex]))
            {
                candidates[randomIndex].SetAsCommander();
                m_commanders.Add(candidates[randomIndex]);
                // Keeps this list index-aligned with m_commanders; slot i holds the indicator for
                // commander i.
                m_commanderNotifications.Add(null);
                current++;
            }
        }

        // Create a image on screen
        Time.timeScale = 1f;
        GameObject popImage = (GameObject)Instantiate(m_indicatorScreenPop);
        popImage.transform.parent = m_cameraCanvas;
        popImage.transform.localPosition = Vector3.zero;
        popImage.transform.Find("textFront").GetComponent<TextMesh>().text = "FIND THE TARGET";
        popImage.transform.Find("textShadow").GetComponent<TextMesh>().text = "FIND THE TARGET";
        popImage.tag = "HudStatic";
        m_cameraCanvas.GetComponent<PlayerSniper_2D>().AddToLayout(popImage.transform);

        // We are go!
        o_state = State_Seek;
    }

    /// <summary>
    /// Returns true only when some commander newly enters view this frame; indicators already shown
    /// do not count.
    /// </summary>
    bool CheckNotification()
    {
        // Ensure one of the commanders is on the player's screen..
        bool bVisible = false;
        for (int current = 0; current < m_commanders.Count; current++)
        {
            // Either create or remove a 3d indicator
            if (m_commanderNotifications[current] == null)
            {
                // Should we show a 3d indicator?
                if(m_commanders[current] != null)
                {
                    bool bHasNotification = false;
                    foreach(PlayerSniper_Movement movement in m_players)
                    {
                        Vector3 directionOfCommander = (m_commanders[current].transform.position + Vector3.up * 3f) - movement.EyeRay.origin;
                        // A dot above 0.9 means within roughly 26 degrees of the eye ray.
                        if (Vector3.Dot(directionOfCommander.normalized, movement.EyeRay.direction) > 0.9f)
                        {
                            // Can the player has a clear view?
                            if (!Physics.Raycast(movement.EyeRay.origin, directionOfCommander.normalized, directionOfCommander.magnitude, 1 << 8))
                            {
                                bVisible = true;
                                bHasNotification = true;
                                break;
                            }
                        }
                    }

                    // Show
                    if (bHasNotification)
                    {
                        GameObject indicator = (GameObject)Instantiate(m_indicator3D);
                        // Placed 2 units below the commander's origin while the view check aims 3
                        // units above.
                        indicator.transform.position = m_commanders[current].transform.position - Vector3.up * 2f;
                        indicator.transform.Find("textFront").GetComponent<TextMesh>().text = "TARGET";
                        indicator.transform.Find("textShadow").GetComponent<TextMesh>().text = "TARGET";
                        m_commanderNotifications[current] = indicator;
                    }
                }
            }
            else
            {
                // Update indicator location
                if (m_commanders[current] != null)
                {
                    m_commanderNotifications[current].transform.position = m_commanders[current].transform.position - Vector3.up * 2f;
                }
                else
                {
                    // Remove indicator
                    Destroy(m_commanderNotifications[current]);
                    m_commanderNotifications[current] = null;
                }
            }
        }
        return bVisible;
    }

    bool PlayersDead()
    {
        bool allDead = true;
        foreach (PlayerSniper_Movement movement in m_players)
        {
            if (!movement.isDead)
            {
                allDead = false;
            }
        }
        return allDead;
    }

    void State_Seek(out StateDelegate o_state)
    {
        // Until someone get recogonized, on screen pop is just a text, no indicators are available.
        if (CheckNotification())
        {
            // Create a image on screen
            GameObject popImage = (GameObject)Instantiate(m_indicatorScreenPop);
            popImage.transform.parent = m_cameraCanvas;
            popImage.transform.localPosition = Vector3.down * 0.12f;
            popImage.transform.Find("textFront").GetComponent<TextMesh>().text = "TIME TO KILL";
            popImage.transform.Find("textShadow").GetComponent<TextMesh>().text = "TIME TO KILL";
            popImage.tag = "HudStatic";
            m_cameraCanvas.GetComponent<PlayerSniper_2D>().AddToLayout(popImage.transform);

            // Wait until we've killed them all
            o_state = State_Kill;
        }
        else if (m_commanders.TrueForAll(commander => commander == null))
        {
            // Every commander was killed before it was seen
            o_state = State_Kill;
        }
        else if (PlayersDead())
        {
            o_state = State_Gamefail;
        }
        else
        {
            // Continue looking..
            o_state = State_Seek;
        }
    }

    void State_Kill(out StateDelegate o_state)
    {
        // After the commander is killed show an escape indicator
        bool bOneKilled = false;
        bool bAllKilled = true;
        for(int i = 0; i < m_commanders.Count; ++i)
        {
            // A destroyed commander compares equal to null through Unity's object equality, which
            // is how kills are detected.
            if (m_commanders[i] == null)
            {
                bOneKilled = true;
            }
            else
            {
                bAllKilled = false;
            }
        }

        // Set music track
        if (!bOneKilled)
        {
            audio.clip = m_musicLevel0;
        }
        else
        {
            audio.clip = m_musicLevel1;
        }

        // Start playing
        if (!audio.isPlaying)
        {
            audio.Play();
        }
        // Fades in at 0.05 per second, capped at 0.3: silent to full takes 6 seconds.
        audio.volume = Mathf.Max(0f, Mathf.Min(0.3f, audio.volume + Time.deltaTime * 0.05f));

        // Continue notifying player
        CheckNotification();

        // Have all the commanders been eliminated?
        if (bAllKilled)
        {
            // Wait to pop the escape, so we don't ruin the experience
            o_state = State_EscapeStart;
        }
        else if (PlayersDead())
        {
            o_state = State_Gamefail;
        }
        else
        {
            // Keep killing..
            o_state = State_Kill;
        }
    }

    void State_EscapeStart(out StateDelegate o_state)
    {
        // Create a image on screen
        GameObject popImage = (GameObject)Instantiate(m_indicatorScreenPop);
        popImage.transform.parent = m_cameraCanvas;
        popImage.transform.localPosition = Vector3.zero;
        popImage.transform.Find("textFront").GetComponent<TextMesh>().text = "ESCAPE";
        popImage.transform.Find("textShadow").GetComponent<TextMesh>().text = "ESCAPE";
        popImage.tag = "HudStatic";
        m_cameraCanvas.GetComponent<PlayerSniper_2D>().AddToLayout(popImage.transform);

        // Create indicators to show where the escape zones are..
        foreach(Transform childTransform in transform)
        {
            // Escape zones are found by the exact child name "Escape" under this object.
            if (childTransform.gameObject.name == "Escape")
            {
                GameObject indicator = (GameObject)Instantiate(m_indicator3D);
                indicator.transform.position = childTransform.position - Vector3.up * 1f;
                indicator.transform.localScale = indicator.transform.localScale * 1.2f;
                indicator.transform.Find("textFront").GetComponent<TextMesh>().text = "ESCAPE";
                indicator.transform.Find("textShadow").GetComponent<TextMesh>().text = "ESCAPE";
                m_playerHud.AddTextIndicator(childTransform.position, "ESCAPE");
            }
        }

        // Proceed to final game stage..
        o_state = State_Escape;
    }

    void State_Escape(out StateDelegate o_state)
    {
        // Until the players have left the arena, consider the mission incomplete and start the case
        // If the commander or any of the enemy are able to line up a shot the player, fail the mission
        bool bHasEnemyInSight = false;
        int i;
        for(i = 0; i < AlienEnemy.EnemyList.Count; ++i)
        {
            // A suspicion of 2 or more counts as an enemy having the player in sight.
            if(AlienEnemy.EnemyList[i].ThinkSuspicion >= 2f)
            {
                bHasEnemyInSight = true;
                break;
            }
        }

        // Set music track
        if (!bHasEnemyInSight)
        {
            // Once the alert track has played it stays, even after suspicion drops.
            if(audio.clip != m_musicLevel2)
                audio.clip = m_musicLevel1;
        }
        else
        {
            audio.clip = m_musicLevel2;
        }

        // Start playing
        if (!audio.isPlaying)
        {
            audio.Play();
        }
        audio.volume = Mathf.Max(0f, Mathf.Min(0.3f, audio.volume + Time.deltaTime * 0.05f));

        // Start by checking for any players, if there are no players the failure conditions occur first
        if (PlayersDead())
        {
            o_state = State_Gamefail;
            return;
        }

        // Check if the player in 
        bool bAllEscape = true;
        foreach (PlayerSniper_Movement movement in m_players)
        {
            if (!movement.isDead)
            {
                bool bInZone = false;
                foreach (Transform childTransform in transform)
                {
                    if (childTransform.gameObject.name == "Escape")
                    {
                        // Distance from center..
                        if(Vector3.SqrMagnitude(childTransform.position - movement.transform.position) <= Mathf.Pow(childTransform.GetComponent<SphereCollider>().radius, 2f))
                        {
                            // A living player inside any one zone named "Escape" has escaped.
                            bInZone = true;
                        }
                    }
                }
                bAllEscape = bAllEscape && bInZone;
            }
        }

        if (bAllEscape)
        {
            o_state = State_Gameend;
        }
        else
        {
            o_state = State_Escape;
        }
    }

    void State_Gameend(out StateDelegate o_state)
    {
        // m_EndTime starts at -1 so the popup is made only on the first frame here.
        if(m_EndTime < 0f)
        {
            // Create a completion popup
            m_EndTime = 0f;
            GameObject popImage = (GameObject)Instantiate(m_indicatorScreenPop);
            popImage.transform.parent = m_cameraCanvas;
            popImage.transform.localPosition = Vector3.zero;
            popImage.transform.Find("textFront").GetComponent<TextMesh>().text = "MISSION COMPLETE";
            popImage.transform.Find("textShadow").GetComponent<TextMesh>().text = "MISSION COMPLETE";
            popImage.tag = "HudStatic";
            m_cameraCanvas.GetComponent<PlayerSniper_2D>().AddToLayout(popImage.transform);
        }
        m_EndTime += Time.deltaTime;
        // Slows time by half per second down to 0.25 at 1.5 seconds; since deltaTime is scaled,
        // the 2-second wait takes longer in real time.
        Time.timeScale = 1f - Mathf.Min(m_EndTime * 0.5f, 0.75f);
        if (m_EndTime > 2f)
        {
            AlienEnemy.ResetState();
            Application.LoadLevel(Application.loadedLevel);
        }
        o_state = State_Gameend;
    }

    void State_Gamefail(out StateDelegate o_state)
    {
        if (m_EndTime < 0f)
        {
            // Create a completion popup
            m_EndTime = 0f;
            GameObject popImage = (GameObject)Instantiate(m_indicatorScreenPop);
            popImage.transform.parent = m_cameraCanvas;
            popImage.transform.localPosition = Vector3.zero;
            popImage.transform.Find("textFront").GetComponent<TextMesh>().text = "MISSION FAILURE";
            popImage.transform.Find("textShadow").GetComponent<TextMesh>().text = "MISSION FAILURE";
            popImage.tag = "HudStatic";
            m_cameraCanvas.GetComponent<PlayerSniper_2D>().AddToLayout(popImage.transform);
        }
        m_EndTime += Time.deltaTime;
        if (m_EndTime > 4f)
        {
            AlienEnemy.ResetState();
            Application.LoadLevel(Application.loadedLevel);
        }
        o_state = State_Gamefail;
    }

    void State_Spin(out StateDelegate o_state)
    {
        o_state = State_Spin;
    }

    public delegate void StateDelegate(out StateDelegate nextState);
    StateDelegate m_state;

    public int m_commanderCount = 1;
    List<AlienEnemy> m_commanders;
    public GameObject m_indicator3D;
    public GameObject m_indicatorScreenPop;
    List<GameObject> m_commanderNotifications;
    Transform m_cameraCanvas;
    float m_EndTime = -1f;

    // Audio cues for the level
    public AudioClip m_musicLevel0;
    public AudioClip m_musicLevel1;
    public AudioClip m_musicLevel2;

    // Player stuff
    List<PlayerSniper_Movement> m_players;
    PlayerSniper_2D m_playerHud;
}
