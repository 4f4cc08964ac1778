/*
 * A projectile. Init gives it a horizontal velocity right after it is created, and Update removes
 * it when its lifetime runs out. A hit on an actor of the opposite faction deals damage and
 * removes it with a hit effect. Hits on level geometry arrive through its child collider.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float m_speed = 3f;
    public float m_life = 2f;
    private Rigidbody2D m_body;
    private float m_dir;
    public int m_damge = 1;
    public GameObject m_wallHitEffect;

    public BulletFaction m_faction;

    void Start()
    {
        // Start runs after Init, so the child collider gets its back-reference only at that point.
        transform.Find("collider").GetComponent<BulletDynamicCollider>().Init(this);
    }

    public void Init(float dir)
    {
        m_body = GetComponent<Rigidbody2D>();
        m_body.velocity = new Vector2(dir * m_speed, 0f);
        m_dir = dir;
    }

    void Update()
    {
        // A lifetime that runs out removes the bullet with no effect.
        m_life -= Time.deltaTime;
        if (m_life < 0)
            Die(false);
    }

    public void Die(bool withEffect = true) {
        if (withEffect && m_wallHitEffect != null) {
            GameObject effect = Instantiate(m_wallHitEffect);
            effect.transform.position = transform.position;
            // The effect is mirrored for bullets flying left.
            if (m_dir == -1) {
                effect.transform.eulerAngles = new Vector3(0, 180, 0);
            }
        }

        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Player bullets hurt only "enemy"-tagged colliders and enemy bullets hurt only
        // "Player"-tagged ones. Any other trigger is ignored.
        if (((collision.tag == Consts.TAG_ENEMY && m_faction == BulletFaction.Player) || 
            (collision.tag == Consts.TAG_PLAYER && m_faction == BulletFaction.Enemy))) {
            collision.GetComponent<AliveObject>().TakeDamage(m_damge, DamageType.RANGED, transform.position);
            Die();
        }
    }
}
