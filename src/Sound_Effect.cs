/*
 * Caches this object's AudioSource at start and plays it on Play.
 */
using UnityEngine;

public class Sound_Effect : MonoBehaviour {
	
	AudioSource audiosource;
	
	void Start () {
		audiosource = GetComponent<AudioSource>();
	}
	
	void Play()
	{
		audiosource.Play();
	}
}
