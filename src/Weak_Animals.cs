using UnityEngine;

/// <summary>
/// A prey animal; CharacterHUD draws its health bar.
/// </summary>
[System.Serializable]
public class Weak_Animals : MonoBehaviour {
	public float health = 100;
	public float health_Max = 100;
}
