/*
 * Solid collider child that removes its bullet, with effect, when it hits a "platform" or untagged
 * collider.
 */
using UnityEngine;

public class BulletDynamicCollider : MonoBehaviour
{
    Bullet m_bullet;

    public void Init(Bullet bullet)
    {
        m_bullet = bullet;
    }

    void Update()
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "platform" || collision.collider.tag == "Untagged")
            m_bullet.Die();
    }
}
