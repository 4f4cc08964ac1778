using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Start screen that waits for a controller start button.
/// </summary>
public class MainMenu : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		

        if(Input.GetKeyDown("joystick button 7"))
        {

            // Single mode unloads the menu scene entirely.
            SceneManager.LoadScene("comics", LoadSceneMode.Single);
        }

	}
}
