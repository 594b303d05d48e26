/*
 * Runs a dead player's ragdoll. On the owning client it shows a respawn countdown, then turns on
 * the dissolve effects; once one is nearly done, it destroys the ragdoll over the network and
 * instantiates the saved player animal at a spawn point. Remote copies are only renamed. Start
 * sets the layers, tag and countdown length that Update reads.
 */
using UnityEngine;

public class Ragdoll_Network : MonoBehaviour {
	
	_ExtraShaders_Dissolve [] dissolve; 

	public float time_destroy_max = 3f;

	private float time_destroy_start;
	private bool destroy_flag = false;

	private bool create_flag = false;
	
	private PhotonView ScenePhotonView_Ragdoll;

	private UILabel label_count;

	// Use this for initialization
	void Start () {

		EncryptedPlayerPrefs.keys = new string[]{ "KEY_PLACEHOLDER_01",
			"KEY_PLACEHOLDER_02", "KEY_PLACEHOLDER_03", "KEY_PLACEHOLDER_04", "KEY_PLACEHOLDER_05", 
			"KEY_PLACEHOLDER_06", "KEY_PLACEHOLDER_07", "KEY_PLACEHOLDER_08", "KEY_PLACEHOLDER_09", "KEY_PLACEHOLDER_10",
			"KEY_PLACEHOLDER_11", "KEY_PLACEHOLDER_12", "KEY_PLACEHOLDER_13", "KEY_PLACEHOLDER_14", "KEY_PLACEHOLDER_15", "KEY_PLACEHOLDER_16", "KEY_PLACEHOLDER_17", "KEY_PLACEHOLDER_18", "KEY_PLACEHOLDER_19", "KEY_PLACEHOLDER_20", "KEY_PLACEHOLDER_21"};

		dissolve = GetComponentsInChildren <_ExtraShaders_Dissolve> ();
		Set_ExtraShaders_Dissolve (false);

		ScenePhotonView_Ragdoll = gameObject.GetComponent< PhotonView > ();


		// The root and every child with a Rigidbody are put on the same Ragdoll_No_Eat layer.
		gameObject.layer = LayerMask.NameToLayer("Ragdoll_No_Eat");
		Rigidbody[] _Rigidbody = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody _child in _Rigidbody) {			
			_child.gameObject.layer = LayerMask.NameToLayer ("Ragdoll_No_Eat");
		}
		
		if (ScenePhotonView_Ragdoll.isMine) {
			gameObject.tag = "Player";

			GameObject _Label_Count = GameObject.Find("Label Count");
			label_count = _Label_Count.GetComponent<UILabel>();
			label_count.enabled = true;

			time_destroy_start = Time.time;

			// The delay grows by 5 seconds per saved death: DEATH_COUNT 2 gives 13 seconds, and
			// from 12 deaths on it is capped at 60.
			time_destroy_max = 3 + ( EncryptedPlayerPrefs.GetInt ( "DEATH_COUNT" ) * 5 );
			if ( time_destroy_max > 60f ) {
				time_destroy_max = 60f;
			}
		} else {
			gameObject.name += "_Remote";
		}
		
	}

	// Update is called once per frame
	void Update () {

		if (!ScenePhotonView_Ragdoll.isMine)
			return;

		// Stops Update after the respawn, so the destroy and instantiate run once.
		if (create_flag) {
			return;
		}

		if (destroy_flag) {
			if ( Get_ExtraShaders_Dissolve () && gameObject.tag == "Player" ) {
				create_flag = true;
				PhotonNetwork.Destroy ( gameObject );

				Master_Join _Master_Join = GameObject.Find ("Master_Join").GetComponent<Master_Join> ();
	
				// The spawn point comes from the saved TERRAIN value.
				Transform _Transform = _Master_Join.Create_Position ( EncryptedPlayerPrefs.GetInt("TERRAIN") );

				string _player_select = EncryptedPlayerPrefs.GetString("PLAYER_ANIMAL");
				PhotonNetwork.Instantiate ( _player_select, _Transform.position, _Transform.rotation, 0);

				Camera.main.GetComponent<GrayscaleEffect>().enabled = false;
				
			}
		
		} else {
			if ( gameObject.tag == "Player" ) {
				float _time_now = time_destroy_start + time_destroy_max - Time.time;

				label_count.text = "Respawn: " + (int)_time_now;

				// When the countdown ends, the dissolve effects are turned on and the label is
				// hidden; the next frames wait for the effects to finish.
				if (Time.time >= time_destroy_start + time_destroy_max) {
					Set_ExtraShaders_Dissolve (true);
					destroy_flag = true;
					label_count.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Enables or disables the dissolve effects.
	/// </summary>
	private void Set_ExtraShaders_Dissolve (bool flag) {
		for (int i=0; dissolve.Length > i; i++) {	
			dissolve [i].enabled = flag;
		}
	}

	/// <summary>
	/// True as soon as any effect reaches m_fTime 0.9. With no dissolve components it returns
	/// false.
	/// </summary>
	private bool Get_ExtraShaders_Dissolve () {
		for (int i=0; dissolve.Length > i; i++) {	
			if ( dissolve [i].m_fTime >= 0.9 ) {
				return true;
			}
		}
		return false;
	}

}
