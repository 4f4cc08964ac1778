using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A walkable surface whose edges are marked by child transforms.
/// </summary>
public class Platform : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public List<Transform> GetBorders()
    {

        // Order is fixed: index 0 is left, index 1 is right, and a missing child yields null in
        // its slot.
        List<Transform> result = new List<Transform>();
        result.Add(transform.Find("left_border"));
        result.Add(transform.Find("right_border"));
        return result;
    }
}
