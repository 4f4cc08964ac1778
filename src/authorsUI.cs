using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component with empty Start and Update; it does nothing at runtime.
/// </summary>
public class authorsUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
