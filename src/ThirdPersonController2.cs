using UnityEngine;

/// <summary>
/// The animal character synced by ThirdPersonNetwork2; CharacterHUD draws its hp and eat bars.
/// </summary>
[System.Serializable]
public class ThirdPersonController2 : MonoBehaviour {

	public float hp = 100;
	public float hpmax = 100;
	public float eat = 100;
	public float eatmax = 100;

	// ThirdPersonNetwork2 locks this in Awake and unlocks it for the owner once a Terrain exists.
	public bool isControllable = true;

	public CharacterState _characterState = CharacterState.Idle;

	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip runAnimation;
}
