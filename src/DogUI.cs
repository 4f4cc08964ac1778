/*
 * Scales four need bars every frame from the cached dog's need values, without inverting them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DogUI : MonoBehaviour
{

    GameObject m_needEatBar;
    GameObject m_needPoopBar;
    GameObject m_needStrokingBar;
    GameObject m_needPlayBar;

    [SerializeField]
    GameObject m_needEat;
    [SerializeField]
    GameObject m_needPoop;
    [SerializeField]
    GameObject m_needStroking;
    [SerializeField]
    GameObject m_needPlay;

    Dog m_dog;

    void Start()
    {
        m_dog = Dog.instance;
        // Each need object must have a direct child named "bar".
        m_needEatBar = m_needEat.transform.Find("bar").gameObject;
        m_needPoopBar = m_needPoop.transform.Find("bar").gameObject;
        m_needStrokingBar = m_needStroking.transform.Find("bar").gameObject;
        m_needPlayBar = m_needPlay.transform.Find("bar").gameObject;

    }

    void Update()
    {
        // Values are taken as 0 to 100, so needPlay 30 gives an x scale of 0.3; a value above 100
        // stretches the bar past full width.
        m_needEatBar.transform.localScale = new Vector3(m_dog.needEat / 100.0f, 1.0f, 1.0f);
        m_needPoopBar.transform.localScale = new Vector3(m_dog.needPoop / 100.0f, 1.0f, 1.0f);
        m_needStrokingBar.transform.localScale = new Vector3(m_dog.needStroking / 100.0f, 1.0f, 1.0f);
        m_needPlayBar.transform.localScale = new Vector3(m_dog.needPlay / 100.0f, 1.0f, 1.0f);

    }
}
