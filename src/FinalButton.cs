/*
 * Loads the "comics" scene in place of all open scenes when an object tagged Player enters the
 * trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalButton : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag =="Player")
        {
            SceneManager.LoadScene("comics", LoadSceneMode.Single);
        }
    }
}
