/*
 * A beam that switches itself off after m_workTime active seconds, resetting its timer for the
 * next activation. It deals 15 melee damage to each enemy-tagged collider it touches.
 */
using UnityEngine;

public class Ray : MonoBehaviour
{
    [SerializeField]
    private float m_workTime = 1;
    private float m_currentWorkTime;


    private void Update()
    {

        m_currentWorkTime += Time.deltaTime;

        if (m_currentWorkTime >= m_workTime)
        {

            m_currentWorkTime = 0f;

            gameObject.SetActive(false);

        }

    }


    private void OnTriggerEnter2D(Collider2D collision)
    {

        if(collision.tag == "enemy")
        {
            var obj = collision.gameObject.GetComponent<AliveObject>();
            obj.TakeDamage(15, DamageType.MELEE, obj.transform.position);
        }

    }
}
