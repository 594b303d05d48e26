/*
 * Plays the first idle AudioSource among this object and its children, so sounds can overlap.
 */
using UnityEngine;

public class Sound_Effect_Damage : MonoBehaviour {
	
	AudioSource[] audiosource;
	
	void Start () {
		audiosource = GetComponentsInChildren<AudioSource>();
	}

	public void Play()
	{
		// If every source is already playing, nothing is played.
		for(int i = 0;i<audiosource.Length;i++)
		{
			if(audiosource[i].isPlaying == false)
			{
				audiosource[i].Play();
				
				break;
			}
		}
	}
}
