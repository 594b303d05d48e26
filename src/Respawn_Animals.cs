using UnityEngine;

/// <summary>
/// The animal respawner; Respawn_Animals_OnOff switches it on and off through enabled.
/// </summary>
public class Respawn_Animals : MonoBehaviour {

	/// <summary>
	/// The number of live objects tagged Fantasy_AttackAnimal.
	/// </summary>
	public int Get_Count_Fantasy_Animals () {
		return GameObject.FindGameObjectsWithTag ("Fantasy_AttackAnimal").Length;
	}
}
