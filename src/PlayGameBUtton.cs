/*
 * Public methods that load scenes by name: "comics" to start, "game" to reload, and "main menu".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayGameBUtton : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void StartGame()
    {
        SceneManager.LoadScene("comics");
    }

    public void ReloadGame()
    {
        SceneManager.LoadScene("game");
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("main menu");

    }
}
