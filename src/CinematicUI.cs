/*
 * Plays the attached Animator's "show" trigger when Show is called.
 */
using UnityEngine;

public class CinematicUI : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}

	public void Show()
	{

		GetComponent<Animator>().SetTrigger("show");


	}
}
