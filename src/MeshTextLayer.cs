/*
 * Moves this object's renderer to the "UI" sorting layer on start.
 */
using UnityEngine;

public class MeshTextLayer : MonoBehaviour
{

	void Start()
	{
		GetComponent<Renderer>().sortingLayerName = "UI";
	}

	void Update()
	{

	}
}
