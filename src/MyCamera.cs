/*
 * Camera follow with parallax. The camera steps toward a point above the target, and up to four
 * backgrounds move by scaled fractions of the same step. In fast-fall mode it jumps straight to 2
 * below that point with no upper limit. Otherwise it eases 10% of the distance per frame under
 * m_maxY. Both modes stay above m_minY, and leaving fast fall destroys the second background.
 */
using UnityEngine;

public class MyCamera : MonoBehaviour
{
    public Transform m_target;

    public Transform m_background1;
    public Transform m_background2;
    public Transform m_background3;
    public Transform m_background4;

    public float m_maxY = 2f;
    public float m_minY = 0.5f;
    public float m_offset = 1.8f;

    public float m_coof1 = 0.5f;
    public float m_coof2 = 0.25f;
    public float m_coof3 = 0.25f;
    public float m_coof4 = 0.25f;

    public bool inFastFall { get { return m_inFastFall; } }
    public bool m_inFastFall = true;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {

		if(m_target != null)
        {

            // The target point is the target raised by m_offset; e.g. a target at y 3 gives 4.8,
            // which is capped to m_maxY 2 outside fast fall.
            Vector3 dist = m_target.transform.position + new Vector3(0f, m_offset, 0f);
           
            if (!m_inFastFall && dist.y > m_maxY)
            {
                dist.y = m_maxY;
            }


            if(m_inFastFall)
            {
                dist -= new Vector3(0, 2f, 0);
            }



            if (dist.y < m_minY)
            {
                dist.y = m_minY;
            }

            Vector3 needMove = dist - transform.position;

            // Zeroed so that the camera and backgrounds keep their z.
            needMove.z = 0;

            if (!m_inFastFall)
            {
                needMove *= 0.1f;
            }

            transform.position += needMove;

            if (m_background1 != null)
            { 
                m_background1.position += needMove * m_coof1;
            }

            if (m_background2 != null)
            {
                m_background2.position += needMove * m_coof2;
            }

            if (m_background3 != null)
            {
                m_background3.position += needMove * m_coof3;
            }

            if (m_background4 != null)
            {
                m_background4.position += needMove * m_coof4;
            }
        }
	}

    public void SetFastFallMode(bool val)
    {
        m_inFastFall = val;

        if(!val && m_background2 != null)
        {

            Destroy(m_background2.gameObject);
            m_background2 = null;

        }
    }


    public void Shake(float force)
    {

        // Random.Range with int arguments gives a whole number from 0 to 359, which Mathf.Cos and
        // Mathf.Sin read as radians.
        float angle = Random.Range(0, 360);
        Vector2 vecR = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        vecR *= force;
        transform.position += (Vector3)vecR;

    }

    public void ShowCinematic()
    {
        GetComponent<Animator>().SetTrigger("show");
    }
}
