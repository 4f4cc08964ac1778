/*
 * Static helpers for a horizontal platform check, for setting a layer across a whole object
 * hierarchy, and for playing a sound from an inactive template.
 */
using UnityEngine;

public class HandyFunctions : MonoBehaviour
{
	public static bool PointInsidePlatform(Vector3 platformA, Vector3 platformB,  Vector3 point)
	{
		// Only x is tested, with strict bounds. If A is not to the left of B, the result is always
		// false.
		if (point.x > platformA.x &&
		    point.x < platformB.x)
		{
			return true;
		}
		return false;
	}

	public static void SetPhysicsLayerRecursively(string newLayer, GameObject obj)
	{
		if (obj)
		{
			int layer = LayerMask.NameToLayer(newLayer);
			SetPhysicsLayerRecursively(layer, obj);
		}
	}

	public static void SetPhysicsLayerRecursively(int newLayer, GameObject obj)
	{
		// Sets the layer on this object and then on each child, depth first.
		obj.layer = newLayer;

		foreach (Transform child in obj.transform)
		{
			SetPhysicsLayerRecursively(newLayer, child.gameObject);
		}
	}

	public static void CreateSound(GameObject sfx)
	{
		// Clones the template at the template's own position, so the original stays inactive and
		// can be reused.
		GameObject newSound = Instantiate(sfx);
		newSound.SetActive(true);
		newSound.GetComponent<AudioSource>().enabled = true;
		newSound.transform.position = sfx.transform.position;
	}
}
