/*
 * Declares an OnMouseDown handler whose body is empty.
 */
using UnityEngine;

public class DogClicker : MonoBehaviour {

    private void OnMouseDown()
    {
    }
}
