/*
 * At start, moves every child renderer to the "player" sorting layer at order 10.
 */
using UnityEngine;

public class NooTextMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Renderer[] renderers = GetComponentsInChildren<Renderer> ();
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].sortingLayerName = "player";
			renderers[i].sortingOrder = 10;
		}
	}
}
