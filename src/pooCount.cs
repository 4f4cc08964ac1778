using UnityEngine;
using UnityEngine.UI;

public class pooCount : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// Copies the static counter into the sibling Text every frame; requires a Text on this
		// object.
		GetComponent<Text> ().text = Player.countPoo.ToString ();
	}
}
