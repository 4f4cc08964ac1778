/*
 * Scene UI helper. It hides the game-over panel at start and lets joystick button 7 reload the
 * game scene while that panel shows. It also creates health bars under itself and updates the
 * enemies-left text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{

    public GameObject m_healthBarPrefab;

    public GameObject m_gameOver;

    UnityEngine.UI.Text m_enemiesLeft;

    void Start()
    {
        m_gameOver = transform.Find("game_over").gameObject;
        m_gameOver.SetActive(false);
    }

    void Update()
    {
        if (m_gameOver.activeSelf)
        {
            if (Input.GetKeyDown("joystick button 7"))
            {
                SceneManager.LoadScene("game");
            }
        }
    }

    public GameObject CreateHealthbar()
    {
        GameObject hb = GameObject.Instantiate(m_healthBarPrefab);
        // Setting parent keeps the world transform, so the scale is reset to 1 afterwards.
        hb.transform.parent = transform;
        hb.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        return hb;
    }

    public void ShowGameOver()
    {
        m_gameOver.SetActive(true);

        // A fail icon shows only when its need is exactly 100.
        m_gameOver.transform.Find("fail_icons/food").gameObject.SetActive(Dog.instance.needEat == 100);
        m_gameOver.transform.Find("fail_icons/play").gameObject.SetActive(Dog.instance.needPlay == 100);
        m_gameOver.transform.Find("fail_icons/stroking").gameObject.SetActive(Dog.instance.needStroking == 100);
    }

    public void UpdateEnemiesText(int val)
    {
        // The text is looked up on every call, so nothing needs setting up before the first call.
        m_enemiesLeft = transform.Find("enemies_left").GetComponent<UnityEngine.UI.Text>();
        m_enemiesLeft.text = "ENEMIES LEFT: " + val;
    }


}
