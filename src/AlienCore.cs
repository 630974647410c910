using UnityEngine;

/// <summary>
/// The part of an alien the rifle hits; being shot shows the dead texture and tells AlienEnemy.
/// </summary>
public class AlienCore : MonoBehaviour
{
    public bool Shot
    {
        get { return m_shot; }
        set
        {
            m_shot = value;
            if (m_shot)
            {
                renderer.material.mainTexture = m_deadTexture;
            }
        }
    }

    bool m_shot = false;
    public Texture m_deadTexture;
}
