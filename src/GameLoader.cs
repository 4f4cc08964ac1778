using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLoader : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // A bootstrap scene that goes straight to the menu.
        SceneManager.LoadScene("main menu", LoadSceneMode.Single);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
