/*
 * A single heart icon: Lost sets a flag and plays the "lost" animation, and Die destroys the icon.
 */
using UnityEngine;

public class HeroHPHeart : MonoBehaviour
{
    bool m_lost;
    void Start()
    {

    }

    void Update()
    {

    }

    public void Die()
    {
        Destroy(gameObject);
    }

    public bool GetLost()
    {
        return m_lost;
    }

    public void Lost()
    {
        m_lost = true;
        GetComponent<Animator>().SetTrigger("lost");
    }
}
