using UnityEngine;

/// <summary>
/// An animal that fights back; CharacterHUD draws its health bar.
/// </summary>
[System.Serializable]
public class Attack_Animals : MonoBehaviour {
	public float health = 100;
	public float health_Max = 100;
}
