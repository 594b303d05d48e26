using UnityEngine;

/// <summary>
/// The player's wolf. ThirdPersonNetwork syncs its state and plays its clips on remote copies,
/// CharacterHUD draws its hp and eat bars, Ragdoll_Humans checks what it is eating or carrying.
/// </summary>
[System.Serializable]
public class ThirdPersonController : MonoBehaviour {

	public float hp = 100;
	public float hpmax = 100;
	public float eat = 100;
	public float eatmax = 100;

	// ThirdPersonNetwork locks this in Awake and unlocks it for the owner in CheckTerrain.
	public bool isControllable = true;

	public CharacterState _characterState = CharacterState.Idle;
	// 0 plays attackAnimation, any other value attackAnimation_2.
	public int attack_animation_cur = 0;
	// Uniform scale; remote copies cap it at 2.3.
	public float body_size = 1;
	// The attack effect fires once the clip passes length / attack_time.
	public float attack_time = 3;
	// The carcass held in the jaws, null when nothing is carried.
	public GameObject catch_animal;

	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip runAnimation;
	public AnimationClip attackAnimation;
	public AnimationClip attackAnimation_2;
	public AnimationClip eatAnimation;
	public AnimationClip howlAnimation;

	// Effect prefab for each attack index; an empty slot spawns nothing.
	public GameObject[] attack_effect;

	// Stored status levels (STATUS_LEVEL_0..3), read by SetStatus.
	public int Attack_Level;
	public int Defence_Level;
	public int Speed_Level;
	public int Strngth_Level;

	/// <summary>
	/// Spawns the effect prefab set for this attack index at the wolf's position and rotation.
	/// </summary>
	public virtual void Attack_Effect(int index)
	{
		if(attack_effect == null || index < 0 || index >= attack_effect.Length)
			return;
		if(attack_effect[index] == null)
			return;

		Instantiate(attack_effect[index], transform.position, transform.rotation);
	}

	/// <summary>
	/// Popup_Info sends this (RequireReceiver) after a level up, so the controller takes the new
	/// stored levels.
	/// </summary>
	public virtual void SetStatus()
	{
		Attack_Level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_0");
		Defence_Level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_1");
		Speed_Level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_2");
		Strngth_Level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_3");
	}
}
