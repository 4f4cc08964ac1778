/*
 * Writes the player's food count and the static poo count into two texts every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroDropUI : MonoBehaviour
{
    [SerializeField]
    Text m_food;

    [SerializeField]
    Text m_poo;


    void Update()
    {
        m_food.text = Player.instance.countFood.ToString();
        m_poo.text = Player.countPoo.ToString();
    }
}
