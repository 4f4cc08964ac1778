/*
 * Switches between two AudioSources on the same object along with mixer snapshots: source 0 with
 * the in-combat snapshot, source 1 with the out-of-combat one. The object survives scene loads.
 */
using UnityEngine;
using UnityEngine.Audio;

public class CombatMusicControl : MonoBehaviour {
	
	public AudioMixerSnapshot outOfCombat;
	public AudioMixerSnapshot inCombat;
	public AudioClip[] stings;
	public AudioSource stingSource;
	private float m_TransitionIn;
	private float m_TransitionOut;
	private float m_QuarterNote;
	public float bpm = 128f;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
		
		// At 128 bpm this is 15 / 128, about 0.117 s, so each transition takes about 0.469 s.
		m_QuarterNote = 15f / bpm;
		m_TransitionIn = m_QuarterNote * 4;
		m_TransitionOut = m_QuarterNote*4;
		
		AudioSource[] sources = GetComponents<AudioSource>();
		// At least two AudioSources are required. Both start silent until one of the methods below
		// is called.
		sources[1].enabled = false;
		sources[0].enabled = false;	
	}
	
	public void CombatMusic() {
		inCombat.TransitionTo(m_TransitionIn);
		AudioSource[] sources = GetComponents<AudioSource>();
		sources[1].enabled = false;
		sources[0].enabled = true;
		sources [0].time = 0;
	}
	
	public void EndingMusic() {
		outOfCombat.TransitionTo(m_TransitionOut);
		AudioSource[] sources = GetComponents<AudioSource>();
		sources [0].enabled = false;
		sources[1].enabled = true;
		// Source 1 starts from 54 seconds into its clip.
		sources [1].time = 54;
	}

	
	// Update is called once per frame
	void Update () {
		
	}
}
