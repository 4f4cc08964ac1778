/*
 * Runs an opening or a closing comic screen. The opening comic removes itself once it has been
 * shown, and the closing one appears only after that. Skipping the opening comic loads the game
 * scene; skipping the closing one swaps it for the authors panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Comics : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads and both comic objects share it.
    /// </summary>
    static bool m_isStartShown = false;
    [SerializeField]
    GameObject m_authors;
    [SerializeField]
    bool m_isStartComics;
    [SerializeField]
    bool m_isEndComics;
    private void Start()
    {
        if (m_isStartComics && m_isStartShown)
        {
            // Destroy takes effect at the end of the frame, so the line hiding the authors panel
            // still runs.
            Destroy(gameObject);
        }
        if (m_isEndComics && !m_isStartShown)
        {
            Destroy(gameObject);
        }
        m_authors.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown("joystick button 0"))
        {
            Skip();
        }

    }

    public void Skip()
    {
        if (m_isEndComics)
        {
            gameObject.SetActive(false);
            m_authors.SetActive(true);
            m_isStartShown = false;
        }
        else
        {
            SceneManager.LoadScene("game");
            m_isStartShown = true;
        }
    }


    private void LoadScene()
    {
        Skip();
    }
}
