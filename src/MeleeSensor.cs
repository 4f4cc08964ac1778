/*
 * Melee hit trigger: touching an opposing collider (tag enemy for the player faction, Player for
 * the enemy faction) deals m_damage as melee damage and deactivates the sensor, so each activation
 * hits once.
 */
using UnityEngine;

public class MeleeSensor : MonoBehaviour
{
    public BulletFaction m_faction;
    public int m_damage = 1;

	// Update is called once per frame
	void Update ()
    {
		
	}


    private void OnTriggerEnter2D(Collider2D collision)
    {

        string tag = collision.tag;
        if(tag == "enemy" && m_faction == BulletFaction.Player ||
           tag == "Player" && m_faction == BulletFaction.Enemy)
        {

            collision.GetComponent<AliveObject>().TakeDamage(m_damage, DamageType.MELEE, transform.position);

            this.gameObject.SetActive(false);

        }

    }


}
