/*
 * Draws one heart per point of the player's maximum health. It handles the player's damage and
 * heal events by marking hearts as lost or adding new ones.
 */
using UnityEngine;

public class HeroHP : MonoBehaviour
{
    GameObject template;

    Player m_player;
    void Start()
    {
        m_player = GameObject.Find("player").GetComponent<Player>();

        // The template child stays inactive and is only cloned. It remains a child, so DamageTaken
        // has to skip it.
        template = transform.Find("template").gameObject;
        template.SetActive(false);

        m_player.OnDamageTakenEvent += DamageTaken;
        m_player.OnHealedEvent += Healed;

        InitHearts();
    }

    void InitHearts()
    {
        for (int i = 0; i < m_player.m_maxHealth; i++)
        {
            CreateHeart();
        }
    }

    void CreateHeart()
    {

        GameObject heart = GameObject.Instantiate(template, transform);

        heart.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        heart.SetActive(true);
    }


    void DamageTaken(int val)
    {
        int cnt = 0;
        // Walks the children from last to first, marking up to val hearts that are not yet lost.
        // With five hearts and val 2, the last two get marked.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            if (transform.GetChild(i).gameObject != template && transform.GetChild(i).GetComponent<HeroHPHeart>().GetLost() == false)
            {
                transform.GetChild(i).GetComponent<HeroHPHeart>().Lost();
                cnt++;
                if (cnt >= val)
                {
                    break;
                }

            }
        }

    }

    void Healed(int val)
    {
        for (int i = 0; i < val; i++)
        {
            CreateHeart();
        }
    }


    void Update()
    {

    }
}
