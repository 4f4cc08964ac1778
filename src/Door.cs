/*
 * A door registers with the Level on "_LEVEL" when it starts and unregisters when destroyed. Open
 * turns on its fire and smoke and sends it upward, faster every second, until it destroys itself
 * after four seconds.
 */
using UnityEngine;

public class Door : MonoBehaviour {
    bool m_inOpen = false;
    Rigidbody2D m_body;
    Vector2 m_vel = new Vector2( 0, 1f );
    GameObject m_fire;
    GameObject m_smoke;

    float m_time = 4f;

	void Start () {
        GameObject.Find("_LEVEL").GetComponent<Level>().AddDoor( this );
        m_body = GetComponent<Rigidbody2D>();
        
        m_fire = transform.Find("fire").gameObject;
        m_smoke = transform.Find("smoke").gameObject;

        m_fire.SetActive(false);
        m_smoke.SetActive(false);
    }

    void OnDestroy()
    {
        if (GameObject.Find("_LEVEL"))
            GameObject.Find("_LEVEL").GetComponent<Level>().RemoveDoor(this);
    }

	// Update is called once per frame
	void Update () {
        if (m_inOpen)
        {
            m_time -= Time.deltaTime;
            // Upward speed grows by 4 per second, starting from 1, so it reaches about 17 just
            // before the door is destroyed.
            m_vel.y += Time.deltaTime * 4;
            m_body.velocity = m_vel;

            if (m_time  < 0)
            {
                Destroy(gameObject);
            }
        }		
	}

    public void Open( )
    {
        // Repeated calls do nothing once the door is opening.
        if (!m_inOpen)
        {
            m_inOpen = true;
            m_fire.SetActive(true);
            m_smoke.SetActive(true);
        }
    }
}
