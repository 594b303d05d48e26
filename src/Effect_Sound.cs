using UnityEngine;
using System;

/// <summary>
/// The dragon's sound player: PlayerSound under the names Attack_Animals_Dragon calls.
/// </summary>
[Serializable]
public class Effect_Sound : PlayerSound
{
	public virtual void Effect_Sound_Play(int num, bool loop)
	{
		SetAudioPlay(num, loop);
	}

	public virtual void Effect_Sound_Stop()
	{
		AudioStop();
	}

	/// <summary>
	/// Replays only when another clip is set or this clip has ended, so a looping footstep is not
	/// restarted every frame.
	/// </summary>
	public virtual void Effect_Sound_Play_isPlaying(int num, bool loop)
	{
		Check_AudioPlay(num, loop, true);
	}
}
