/*
 * Plays clips from audio_clip, chosen by index, on the AudioSource this component requires.
 * SetAudioPlay2 and SetAudioPlay set pitch, volume and pan, then pass the clip to AudioPlay.
 * Check_AudioPlay decides from the current clip's name and a flag whether to start, stop or leave
 * the sound.
 */
using UnityEngine;
using System;


[Serializable]
[RequireComponent (typeof (AudioSource))]
public class PlayerSound : MonoBehaviour
{	
	public AudioClip[] audio_clip;
	public float audio_volume=1;
	public float audio_pitch=1;
	
	public virtual void Start ()
	{

	}
	
	public virtual void SetAudioPlay2(int num, bool loop, int panLevel)
	{
		audio.pitch = audio_pitch;
		audio.volume = audio_volume;
		audio.panLevel = panLevel;
		
		
		// Bounds check: with 3 clips, num 2 plays and num 3 is ignored.
		if(audio_clip.Length >= num+1)
			AudioPlay(audio_clip[num], loop);
	}
	
	public virtual void SetAudioPlay(int num, bool loop)
	{
		audio.pitch = audio_pitch;
		// Unlike SetAudioPlay2, this ignores audio_volume and uses a fixed volume of 0.8 and pan
		// of 0.
		audio.volume = 0.8f;
		audio.panLevel = 0;
		
		
		if(audio_clip.Length >= num+1)
			AudioPlay(audio_clip[num], loop);
	}
	
	public virtual void AudioPlay(AudioClip clip, bool loop)
	{
		if(!audio.enabled)
			return;
		
		audio.clip = clip;
		audio.loop = loop;
		
		audio.Play();
	}
	
	public virtual void AudioStop()
	{
		audio.Stop();
	}
	
	public virtual void Check_AudioPlay(int num, bool loop, bool flag)
	{
		// A different or missing clip starts clip num. The same clip stops when flag is false, and
		// restarts only once finished when flag is true.
		if(audio.clip == null || audio.clip.name != audio_clip[num].name)
		{
			SetAudioPlay(num, loop);
		}
		else
		{
			if(!flag)
				audio.Stop();
			else if(!audio.isPlaying)
				SetAudioPlay(num, loop);
		}
	}
}
