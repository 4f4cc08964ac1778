using UnityEngine;

public class TentacleBullet : MonoBehaviour
{

    void Start()
    {
        float r = Random.Range(0.0f, 1.0f);
        // Starts the animation at a random point so bullets do not flash in step.
        transform.Find("art").GetComponent<Animator>().Play(0,0, r);
    }

    void Update()
    {
    }
}
