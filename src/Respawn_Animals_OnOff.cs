/*
 * Turns a disabled Respawn_Animals on the same object back on when a check every 60 seconds finds
 * no fantasy animals left. Set_Respawn_Animals switches it directly.
 */
using UnityEngine;

public class Respawn_Animals_OnOff : MonoBehaviour {
	private Respawn_Animals _Respawn_Animals;

	private float check_time = 0f;

	private PhotonView _PhotonView;

	void Start () {
		_Respawn_Animals = GetComponent<Respawn_Animals> ();
		_PhotonView = GetComponent<PhotonView> ();
	}

	void Set_Respawn_Animals (bool flag) {
		_Respawn_Animals.enabled = flag;
	}

	void FixedUpdate () {
		if ( !_Respawn_Animals.enabled ) {
			// The timer only runs while spawning is off and restarts after each check.
			check_time += Time.deltaTime;
			if ( check_time >= 60f ) {
				check_time = 0f;
				int _count = _Respawn_Animals.Get_Count_Fantasy_Animals ();
				if ( _count == 0 ) {	
					_Respawn_Animals.enabled = true;
				}
			}
		}


	}
}
