/*
 * Tracks damage dealt over Photon and the experience and points a kill awards, and keeps the local
 * player's grade, experience and points in EncryptedPlayerPrefs. In Start, the component on the
 * object tagged Player loads saved progress and finds its HUD widgets, while other objects take
 * their rewards from stored per-creature values; both are then scaled by the stored multipliers.
 * Send_Damage sends Net_Damage to the target's owner or the master client, which records the
 * attacker. Last_Damage later sends Net_Last_Damage_Hunter to that attacker, which adds the
 * rewards, counts kills and calls _LevelUp to turn surplus experience into grades and refresh the
 * HUD.
 */
using UnityEngine;

public class RPC_Damage : MonoBehaviour {

	public float damage = 1f;

	public float exp = 1f;

	public float point = 1f;

	private PhotonPlayer hunter;
	private int hunter_viewID;

	public UILabel label_point;
	public UILabel ex_label_point;
	public UILabel grade_label_point;

	public int player_grade;

	public float player_ex;

	public float player_ex_next;

	public float player_point;

	private UISlider Progress_Bar_Ex;

	private int wolf_blood;

	void Start () {

		// Every EncryptedPlayerPrefs read and write below depends on this key list, so it must be
		// set before the first GetInt; Ragdoll_Network assigns the same list in its own Start.
		EncryptedPlayerPrefs.keys = new string[]{ "KEY_PLACEHOLDER_01",
			"KEY_PLACEHOLDER_02", "KEY_PLACEHOLDER_03", "KEY_PLACEHOLDER_04", "KEY_PLACEHOLDER_05", 
			"KEY_PLACEHOLDER_06", "KEY_PLACEHOLDER_07", "KEY_PLACEHOLDER_08", "KEY_PLACEHOLDER_09", "KEY_PLACEHOLDER_10",
			"KEY_PLACEHOLDER_11", "KEY_PLACEHOLDER_12", "KEY_PLACEHOLDER_13", "KEY_PLACEHOLDER_14", "KEY_PLACEHOLDER_15", "KEY_PLACEHOLDER_16", "KEY_PLACEHOLDER_17", "KEY_PLACEHOLDER_18", "KEY_PLACEHOLDER_19", "KEY_PLACEHOLDER_20", "KEY_PLACEHOLDER_21"};

		int _EXP_MULTIPLY = EncryptedPlayerPrefs.GetInt ("EXP_MULTIPLY");
		// A stored multiplier of 0 is treated as 1, so the multiplication at the end of Start
		// cannot zero the rewards.
		if (_EXP_MULTIPLY == 0) _EXP_MULTIPLY = 1;

		int _POINT_MULTIPLY = EncryptedPlayerPrefs.GetInt ("POINT_MULTIPLY");
		if (_POINT_MULTIPLY == 0) _POINT_MULTIPLY = 1;

		// Only the local player's object loads saved progress and binds HUD widgets; a tag lookup
		// that finds nothing leaves its field null, and Update_Info then skips that widget.
		if (gameObject.tag == "Player") {
			Load_Player_Data ();

			wolf_blood = EncryptedPlayerPrefs.GetInt ("WOLF_BLOOD");

			GameObject _Label_Point = GameObject.FindWithTag ("Label_Point");
			if ( _Label_Point ) {
				label_point = _Label_Point.GetComponent<UILabel>();
			}

			GameObject _Ex_Label_Point = GameObject.FindWithTag ("Ex Label Point");
			if ( _Ex_Label_Point ) {
				ex_label_point = _Ex_Label_Point.GetComponent<UILabel>();
			}

			GameObject _Grade_Label_Point = GameObject.FindWithTag ("Grade_Label_Point");
			if ( _Grade_Label_Point ) {
				grade_label_point = _Grade_Label_Point.GetComponent<UILabel>();
			}

			GameObject _Progress_Bar_Ex = GameObject.FindWithTag ("Progress Bar Ex");
			if ( _Progress_Bar_Ex ) {
				Progress_Bar_Ex = _Progress_Bar_Ex.GetComponent<UISlider>();
			}

			// Runs before the grade bonuses, so player_grade already includes any saved experience
			// that was not yet turned into grades.
			_LevelUp ();

			int _GRADE_MULTIPLY_EXP = EncryptedPlayerPrefs.GetInt ("GRADE_MULTIPLY_EXP");
			// Per-grade bonus added before the global multiplier: grade 10 with GRADE_MULTIPLY_EXP
			// 2 adds 20 to exp. A player's exp and point are what whoever kills this player earns.
			if ( _GRADE_MULTIPLY_EXP > 0 ) {
				exp += ( player_grade * _GRADE_MULTIPLY_EXP );
			}
			
			int _GRADE_MULTIPLY_POINT = EncryptedPlayerPrefs.GetInt ("GRADE_MULTIPLY_POINT");
			if ( _GRADE_MULTIPLY_POINT > 0 ) {
				point += ( player_grade * _GRADE_MULTIPLY_POINT );
			}

			Debug.Log ("_GRADE_MULTIPLY_EXP: " + _GRADE_MULTIPLY_EXP);
			Debug.Log ("_GRADE_MULTIPLY_POINT: " + _GRADE_MULTIPLY_POINT);

			// 생존 킬수 카운트 초기화
			EncryptedPlayerPrefs.SetInt("ALIVE_KILL_COUNT", 0);
		} else {
			int _EXP = 0;
			int _POINT = 0;
			// Names must match exactly, including the (Clone) suffix of instantiated objects; any
			// other name keeps the Inspector values, and a stored value of 0 or less also keeps
			// them.
			if ( gameObject.name == "Dragon High(Clone)" ) {
				_EXP = EncryptedPlayerPrefs.GetInt ("DRAGON_EXP");
				if ( _EXP > 0 ) {
					exp = _EXP;
				}
				_POINT = EncryptedPlayerPrefs.GetInt ("DRAGON_POINT");
				if ( _POINT > 0 ) {
					point = _POINT;
				}
				
			} else if ( gameObject.name == "Wild Wolf Guardian(Clone)" ) {
				_EXP = EncryptedPlayerPrefs.GetInt ("WILD_GUARDIAN_EXP");
				if ( _EXP > 0 ) {
					exp = _EXP;
				}
				_POINT = EncryptedPlayerPrefs.GetInt ("WILD_GUARDIAN_POINT");
				if ( _POINT > 0 ) {
					point = _POINT;
				}
				
			} else if ( gameObject.name == "Mountain Wolf Guardian(Clone)" ) {
				_EXP = EncryptedPlayerPrefs.GetInt ("MOUNTAIN_GUARDIAN_EXP");
				if ( _EXP > 0 ) {
					exp = _EXP;
				}
				_POINT = EncryptedPlayerPrefs.GetInt ("MOUNTAIN_GUARDIAN_POINT");
				if ( _POINT > 0 ) {
					point = _POINT;
				}
				
			} else if ( gameObject.name == "Snow Guardian(Clone)" ) {
				_EXP = EncryptedPlayerPrefs.GetInt ("SNOW_GUARDIAN_EXP");
				if ( _EXP > 0 ) {
					exp = _EXP;
				}
				_POINT = EncryptedPlayerPrefs.GetInt ("SNOW_GUARDIAN_POINT");
				if ( _POINT > 0 ) {
					point = _POINT;
				}
			}
		}
		// Applied to every object: a base exp of 5 with EXP_MULTIPLY 3 gives an exp of 15.
		exp *= _EXP_MULTIPLY;
		point *= _POINT_MULTIPLY;
	}

	private void Load_Player_Data () {
		player_point = EncryptedPlayerPrefs.GetFloat ("PLAYER_POINT");

		player_ex = EncryptedPlayerPrefs.GetFloat ("PLAYER_EX");
		player_grade = EncryptedPlayerPrefs.GetInt ("PLAYER_GRADE");
		// player_ex_next is the experience needed to reach the next grade.
		player_ex_next = GetNeedEx (player_grade + 1);
	}

	/// <summary>
	/// The PhotonView on the hit object's root picks the recipient: scene views go to the master
	/// client, others to their owner. The attacker is sent as null when this object is on the
	/// Animal layer, so Last_Damage on the target pays no reward for kills by animals. This object
	/// also needs its own PhotonView, since its viewID is read without a check.
	/// </summary>
	void Send_Damage(GameObject obj) {
		Debug.Log ("Send_Damage================== " + obj);
		if (obj) {
			if (obj.transform.root.GetComponent<PhotonView>()) {
				PhotonView _PhotonView = obj.transform.root.GetComponent<PhotonView> ();

				PhotonPlayer _PhotonPlayer = null;
				if ( LayerMask.NameToLayer ("Animal").Equals ( gameObject.layer ) ) {
					_PhotonPlayer = null;
				} else {
					_PhotonPlayer = PhotonNetwork.player;
				}

				if ( _PhotonView != null ) {
					if (_PhotonView.isSceneView) {
						Debug.Log ("PhotonNetwork.masterClient: =================================" + PhotonNetwork.masterClient);
						_PhotonView.RPC ("Net_Damage", PhotonTargets.MasterClient, _PhotonPlayer, gameObject.GetComponent<PhotonView> ().viewID,  damage);
					} else if (_PhotonView) {
						_PhotonView.RPC ("Net_Damage", _PhotonView.owner, _PhotonPlayer, gameObject.GetComponent<PhotonView> ().viewID,  damage);
					}	
				}

			}
		}
	}

	void Last_Damage () {
		// Acts only after Net_Damage has stored a non-null attacker. It does nothing if that
		// attacker's view is gone. Attackers tagged Fantasy_AttackAnimal, DefenseAnimal or
		// AttackAnimal get nothing; any other attacker receives this object's exp, point and tag
		// on their own client.
		if (hunter != null) {
			Debug.Log ("Last_Damage================================" + hunter_viewID);
			PhotonView _PhotonView = PhotonView.Find (hunter_viewID);
			if (_PhotonView == null) return;
			Debug.Log ("hunter_PhotonView: " + _PhotonView.gameObject.tag);
			// 포인트 및 경험치 설정
			if (_PhotonView.gameObject.tag == "Fantasy_AttackAnimal") {

			} else if (_PhotonView.gameObject.tag == "DefenseAnimal") {

			} else if (_PhotonView.gameObject.tag == "AttackAnimal") {

			} else {
				_PhotonView.RPC ("Net_Last_Damage_Hunter", hunter, exp, point, gameObject.tag);
			}
			
		}
	}

	/// <summary>
	/// Re-reads the saved grade, then spends experience one grade at a time while it covers the
	/// next threshold, saving after each step. Example: grade 0 with ex 200 pays 120 to reach grade
	/// 1 and keeps 80; grade 2 needs 324, so the loop ends. At grade 75 the loop stops and surplus
	/// experience stays.
	/// </summary>
	void _LevelUp () {
		
		bool _Set_HP_Full_flag = false;
		player_grade = EncryptedPlayerPrefs.GetInt ("PLAYER_GRADE");
		player_ex_next = GetNeedEx (player_grade + 1);

		while (player_ex >= player_ex_next) {
			if ( player_grade >= 75 ) {
				break;
			}
			player_ex -= player_ex_next;
			
			EncryptedPlayerPrefs.SetFloat("PLAYER_EX", player_ex);

			player_grade++;
			EncryptedPlayerPrefs.SetInt ("PLAYER_GRADE", player_grade);
			player_ex_next = GetNeedEx (player_grade + 1);
			Debug.Log("===============player_ex_next: " + player_ex_next);
			_Set_HP_Full_flag = true;
		}
		// Only after at least one grade is gained: HP refill and body resize go by SendMessage,
		// which is ignored when nothing receives it, and the grade badge is refreshed.
		if (_Set_HP_Full_flag) {
			gameObject.SendMessage ("Set_HP_Full", SendMessageOptions.DontRequireReceiver);
			Set_Player_Grade ();
			gameObject.SendMessage ("Set_Body_Size", SendMessageOptions.DontRequireReceiver);
		}

		Update_Info ();
	}

	private void Set_Player_Grade () {
		Debug.Log ("Set_Player_Grade============================");
		ChatParticipant _ChatParticipant = gameObject.GetComponentInChildren<ChatParticipant> ();
		if ( _ChatParticipant != null ) {
			_ChatParticipant.Set_hudText_Grade ( Set_LevelUP_Text () );
		}
	}

	/// <summary>
	/// Builds the grade badge: tier (grade-1)/5+1 picks the Lv icon, repeated once per step within
	/// the tier. Grade 7 gives Lv02Lv02. Grade 10 has remainder 0, which counts as 5, so Lv02
	/// appears five times. A grade of 0 or less gives an empty badge.
	/// </summary>
	public string Set_LevelUP_Text () {
		string _Set_LevelUP_Text = string.Empty;
		if ( player_grade > 0 ) {
			int _quotient = ( player_grade - 1 ) / 5;
			string _icon =  "Lv" + string.Format ("{0:00}", (_quotient + 1));

			int _remainder = player_grade % 5;
			if ( _remainder == 1 ) {
				_Set_LevelUP_Text = _icon;
			} else {
				if ( _remainder == 0 ) {
					_remainder = 5;
				}
				for (int i=0; _remainder > i; i++) {
					_Set_LevelUP_Text += _icon;
				}
			}
		}

		Debug.Log ("Set_LevelUP_Text: " + _Set_LevelUP_Text);
		int _EFFECT_WOLF_FIRE = EncryptedPlayerPrefs.GetInt ("EFFECT_WOLF_FIRE");
		// A stored EFFECT_WOLF_FIRE of 2 puts Fighter in front of the badge.
		if ( _EFFECT_WOLF_FIRE == 2 ) {
			_Set_LevelUP_Text = "Fighter" + _Set_LevelUP_Text;
		}
		return _Set_LevelUP_Text;
	}

	int GetNeedEx(int level) {
		// Cubic curve 3(4L³ + 5L² + 25L + 6) in integers: level 1 needs 120 and level 2 needs 324.
		return 3 * ((4 * (level * level * level)) + (5 * (level * level)) + (25 * level) + 6);
	}

	private void Update_Info () {

		if (label_point) {
			label_point.text = player_point.ToString ();
		}

		if (ex_label_point) {
			ex_label_point.text = "EX: " + ((int)player_ex).ToString() + " / " + player_ex_next.ToString();
		}

		if (grade_label_point) {
			grade_label_point.text = player_grade.ToString ();
		}
		
		if (Progress_Bar_Ex) {
			// Fill fraction within the current grade: 80 of 324 shows about 0.25.
			Progress_Bar_Ex.value = player_ex / player_ex_next;
		}
	}

	/// <summary>
	/// Guardian and dragon deaths share Dragon_Death_Info, so both pay out this object's exp and
	/// point the same way.
	/// </summary>
	private void  Send_Wild_Guardian_Death_Info () {
		Debug.Log ("Send_Wild_Guardian_Death_Info==================================================");
		Dragon_Death_Info();
	}

	void Send_Dragon_Death_Info( ) {
		Debug.Log ("Send_Dragon_Death_Info==================================================");
		Dragon_Death_Info();
	}

	/// <summary>
	/// Runs on the dying creature's component. It adds that creature's rewards to the saved totals,
	/// then hands the new totals to the local Player's RPC_Damage so it can level up and show the
	/// popup. The totals are saved before the Player lookup, so they persist even if no Player is
	/// found.
	/// </summary>
	void Dragon_Death_Info () {
		Debug.Log ("Net_Send_Dragon_Death_Info========================================");
		float _player_point = EncryptedPlayerPrefs.GetFloat ("PLAYER_POINT");
		float _player_ex = EncryptedPlayerPrefs.GetFloat ("PLAYER_EX");
		Debug.Log ("_player_point: " + _player_point);
		Debug.Log ("_player_ex: " + _player_ex);
		_player_point += point;
		_player_ex += exp;
		Debug.Log ("=================================================================");
		Debug.Log ("_player_point: " + _player_point);
		Debug.Log ("_player_ex: " + _player_ex);

		EncryptedPlayerPrefs.SetFloat ("PLAYER_POINT", _player_point);
		EncryptedPlayerPrefs.SetFloat ("PLAYER_EX", _player_ex);


		GameObject _Player = GameObject.FindWithTag ("Player");
		if (_Player) {
			Debug.Log ("player: " + _Player);
			RPC_Damage _RPC_Damage = _Player.GetComponent<RPC_Damage> ();
			Debug.Log ("_RPC_Damage: " + _RPC_Damage);
			if (_RPC_Damage) {
				_RPC_Damage.player_ex = _player_ex;
				_RPC_Damage.player_point = _player_point;
				_RPC_Damage._LevelUp ();
				
				_RPC_Damage.Show_Point (point.ToString());
			}
		}
	}

	void Set_Damage (float _damage){
		damage = _damage;
	}

	void Eat_Exp_Point () {

		// Eating pays a third of exp and a fifth of point, truncated: exp 10 and point 12 give 3
		// and 2. The tag Eatting keeps Net_Last_Damage_Hunter from counting a kill.
		float _exp = (int)(exp / 3f);
		float _point = (int)(point / 5f);

		PhotonView _PhotonView = gameObject.GetComponent<PhotonView>();
		if ( _PhotonView.isSceneView ) {
			_PhotonView.RPC ("Net_Last_Damage_Hunter", PhotonTargets.MasterClient, _exp, _point, "Eatting");
		} else {
			_PhotonView.RPC ("Net_Last_Damage_Hunter", _PhotonView.owner, _exp, _point, "Eatting");
		}
	}

	void Show_Point ( string _point ) {
		// Spawns the floating points popup from Resources and parents it under HUDRoot.go.
		GameObject popup_label_point = Instantiate (Resources.Load ("Popup_Label_Point"), Vector3.zero, Quaternion.identity) as GameObject;
		popup_label_point.SendMessage ("Set_Text", _point, SendMessageOptions.DontRequireReceiver);

		NGUITools.AddChild_NoCreateObject (HUDRoot.go, popup_label_point);
	}

	/// <summary>
	/// Runs on the target's owner or the master client. It remembers the latest attacker for
	/// Last_Damage and forwards the damage to this object's Damage handler. This SendMessage uses
	/// the default option, which reports an error when no receiver exists.
	/// </summary>
	[RPC]
	private void Net_Damage (PhotonPlayer _hunter, int _hunter_viewID, float damage){
		Debug.Log ("Net_Damage======================");
		hunter = _hunter;
		hunter_viewID = _hunter_viewID;
		gameObject.SendMessage ("Damage", damage);
	}

	/// <summary>
	/// Runs on the attacker's client: adds the reward to the saved totals and counts a kill unless
	/// the reward came from eating. Player kills also raise a per-wolf_blood assist counter and the
	/// alive kill streak.
	/// </summary>
	[RPC]
	private void Net_Last_Damage_Hunter (float _exp, float _point, string _tag) {

		player_point = EncryptedPlayerPrefs.GetFloat ("PLAYER_POINT");
		player_point += _point;
		EncryptedPlayerPrefs.SetFloat ("PLAYER_POINT", player_point);
		
		player_ex = EncryptedPlayerPrefs.GetFloat ("PLAYER_EX");
		player_ex += _exp;
		EncryptedPlayerPrefs.SetFloat ("PLAYER_EX", player_ex);

		if (_tag != "Eatting")
			EncryptedPlayerPrefs.SetInt ("PLAYER_KILL", EncryptedPlayerPrefs.GetInt ("PLAYER_KILL") + 1);

		if (_tag == "Player") {
			EncryptedPlayerPrefs.SetInt ("PLAYER_ASSIST_" + wolf_blood, EncryptedPlayerPrefs.GetInt ("PLAYER_ASSIST_" + wolf_blood) + 1);

			int _ALIVE_KILL_COUNT = EncryptedPlayerPrefs.GetInt ("ALIVE_KILL_COUNT") + 1;
			EncryptedPlayerPrefs.SetInt("ALIVE_KILL_COUNT", _ALIVE_KILL_COUNT);
			// Every tenth kill in a streak is announced to all clients: 10 gives Good Hunter!, 20
			// Best Hunter, and 50 or more Excellent Hunter!. The player's Start resets the streak
			// to 0.
			if ( ( _ALIVE_KILL_COUNT / 10 > 0 ) && ( _ALIVE_KILL_COUNT % 10 == 0 ) ) {
				string _Hunter_Info = "[005E20]★[-][197B30]★[-][39B54A]★[-]";

				int _WOLF_BLOOD = EncryptedPlayerPrefs.GetInt ("WOLF_BLOOD");
				_Hunter_Info += "[00FF00]";
				if (_WOLF_BLOOD == 0) {
					_Hunter_Info += " [MOUNTAIN WOLF]";
				} else if (_WOLF_BLOOD == 1) {
					_Hunter_Info += " [SNOW WOLF]";
				} else if (_WOLF_BLOOD == 2) {
					_Hunter_Info += " [WILD WOLF]";
				}
				_Hunter_Info += "[-]";


				_Hunter_Info += "[FFFFFF] " + EncryptedPlayerPrefs.GetString("USER_ID") + "[-] ";
				_Hunter_Info += "[FFFF00]";
				if (_ALIVE_KILL_COUNT / 10 == 1) {
					_Hunter_Info += "Good Hunter!";
				} else if (_ALIVE_KILL_COUNT / 10 == 2) {
					_Hunter_Info += "Best Hunter";
				} else if (_ALIVE_KILL_COUNT / 10 == 3) {
					_Hunter_Info += "Great Hunter!";
				} else if (_ALIVE_KILL_COUNT / 10 == 4) {
					_Hunter_Info += "Wonderful Hunter!";
				} else if (_ALIVE_KILL_COUNT / 10 >= 5) {
					_Hunter_Info += "Excellent Hunter!";
				}
				_Hunter_Info += "[-] ";
				_Hunter_Info += "[39B54A]★[-][197B30]★[-][005E20]★[-]";

				PhotonView _PhotonView = gameObject.GetComponent<PhotonView>();
				_PhotonView.RPC ("Net_Show_Hunter", PhotonTargets.All, _Hunter_Info);
			}
		}
		
		// Grade-up and the popup come after every counter has been saved.
		_LevelUp ();
		Show_Point (_point.ToString());
	}

	[RPC]
	private void Net_Show_Hunter (string text) {
		// Shows the announcement in a popup under HUDRoot_Popup.go on each client that receives
		// it.
		GameObject _Popup_Notice_Item = Instantiate (Resources.Load ("Popup_information"), new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
		_Popup_Notice_Item.SendMessage ("Set_Label", text, SendMessageOptions.DontRequireReceiver);

		NGUITools.AddChild_NoCreateObject (HUDRoot_Popup.go, _Popup_Notice_Item);
	}

}
