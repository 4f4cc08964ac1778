using UnityEngine;

public class DestroyWhenParticleEnded : MonoBehaviour {
    ParticleSystem m_ps;

	// Use this for initialization
	void Start () {
        m_ps = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
        // Requires a ParticleSystem; the object is removed once it fully stops.
        if (m_ps.isStopped)
            Destroy(gameObject);
	}
}
