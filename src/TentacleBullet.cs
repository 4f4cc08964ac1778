using UnityEngine;

public class TentacleBullet : MonoBehaviour
{

    void Start()
    {
        // Starts the art child's animator on layer 0 at a random normalized time.
        transform.Find("art").GetComponent<Animator>().Play(0,0, Random.Range(0.0f, 1.0f));
    }

    void Update()
    {
    }
}
