/*
 * Exchanges saved player data over Photon and makes a remote client quit when its grade, honor,
 * total level or summed level cost is out of range. Send_Player_Data asks every other client to
 * run Net_Rcv_And_Send_Player_Data. That method reads its own encrypted prefs and replies to the
 * asker's Net_Rcv_Player_Data, where the limits are checked. Net_Player_Quit sets PASS to 1 on the
 * target and closes it. In the OS X editor, OnGUI draws buttons that send the request or act on
 * the player named search_player_name.
 */
using UnityEngine;

public partial class HackSearch : MonoBehaviour
{
	public bool check_flag;
	
	/// <summary>
	/// When true, Net_Rcv_Player_Data also applies the cost and honor limits. Running in the OS X
	/// editor sets it every GUI pass.
	/// </summary>
	public bool player_out_flag;
	/// <summary>
	/// Highest allowed grade. A reported grade above it, or below zero, makes the sender quit.
	/// </summary>
	public int player_out_grade = 75;
	public float player_point = 30000000;
	
	/// <summary>
	/// Set in Start from the same GameObject; every RPC here goes through it.
	/// </summary>
	private PhotonView _PhotonView;
	
	/// <summary>
	/// Holds the summed level cost of the player most recently checked.
	/// </summary>
	private float need_point;
	
	public string search_player_name;
	
	void Start()
	{
		// The key list must be in place before any EncryptedPlayerPrefs read or write, which is
		// why it is set in Start.
		EncryptedPlayerPrefs.keys = new string[] {
			"KEY_PLACEHOLDER_01",
			"KEY_PLACEHOLDER_02",
			"KEY_PLACEHOLDER_03",
			"KEY_PLACEHOLDER_04",
			"KEY_PLACEHOLDER_05",
			"KEY_PLACEHOLDER_06",
			"KEY_PLACEHOLDER_07",
			"KEY_PLACEHOLDER_08",
			"KEY_PLACEHOLDER_09",
			"KEY_PLACEHOLDER_10",
			"KEY_PLACEHOLDER_11",
			"KEY_PLACEHOLDER_12",
			"KEY_PLACEHOLDER_13",
			"KEY_PLACEHOLDER_14",
			"KEY_PLACEHOLDER_15",
			"KEY_PLACEHOLDER_16",
			"KEY_PLACEHOLDER_17",
			"KEY_PLACEHOLDER_18",
			"KEY_PLACEHOLDER_19",
			"KEY_PLACEHOLDER_20",
			"KEY_PLACEHOLDER_21"
		};
		
		_PhotonView = GetComponent<PhotonView>();
	}

	void Update()
	{
	}

	void OnGUI()
	{
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
	        player_out_flag = true;
			
			if(GUI.Button(new Rect(Screen.width / 2, 0, 200, 100), "Player_Data"))
			{
				Send_Player_Data();
			}
			
			if(GUI.Button(new Rect(Screen.width / 2, 110, 200, 100), "Search_Player"))
			{
				Search_Player();
			}
			
			if(GUI.Button(new Rect(Screen.width / 2, 310, 200, 100), "Search_Player_Set_Data"))
			{
				Search_Player_Set_Data();
			}
			
			if(GUI.Button(new Rect(Screen.width / 2, 510, 200, 100), "Search_Player_Set_Hack"))
			{
				Search_Player_Set_Hack();
			}
		}
	}

	public void Send_Player_Data()
	{	
		Debug.Log("Send_Player_Data==========================");
		// The local player is passed so that each receiver knows whom to reply to.
		_PhotonView.RPC("Net_Rcv_And_Send_Player_Data", PhotonTargets.Others, PhotonNetwork.player);
	}
	
	float LevelUP(int type, int level)
	{
		float i_NeedPoint = 0;
		for(int i=1;i<level+1;i++)
		{
			i_NeedPoint += Level_NeedPoint(type, i);
		}
		return i_NeedPoint;
	}
	
	[RPC]
	void Net_Rcv_And_Send_Player_Data(PhotonPlayer player)
	{
		Debug.Log("Net_Rcv_And_Send_Player_Data: " + player);
		string _USER_ID = EncryptedPlayerPrefs.GetString("USER_ID");
		
		int _EFFECT_WOLF_FIRE = EncryptedPlayerPrefs.GetInt("EFFECT_WOLF_FIRE");

		int _PLAYER_GRADE = EncryptedPlayerPrefs.GetInt("PLAYER_GRADE");
		
		int _STATUS_LEVEL_0 = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_0");
		int _STATUS_LEVEL_1 = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_1");
		int _STATUS_LEVEL_2 = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_2");
		int _STATUS_LEVEL_3 = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_3");
		
		int wolf_blood = EncryptedPlayerPrefs.GetInt("WOLF_BLOOD");
		// Honor is read from a key built from WOLF_BLOOD; for example, WOLF_BLOOD 3 reads
		// PLAYER_ASSIST_3.
		int _PLAYER_HONOR = EncryptedPlayerPrefs.GetInt("PLAYER_ASSIST_" + wolf_blood);

		// The argument order must match Net_Rcv_Player_Data's parameters. The last argument, the
		// device identifier, is sent empty.
		_PhotonView.RPC("Net_Rcv_Player_Data", player,
							PhotonNetwork.player,
							_USER_ID,
							_EFFECT_WOLF_FIRE,
							_PLAYER_GRADE,
							_STATUS_LEVEL_0,
							_STATUS_LEVEL_1,
							_STATUS_LEVEL_2,
							_STATUS_LEVEL_3,
							_PLAYER_HONOR,
							string.Empty
						 );
	}
	
	void Search_Player()
	{
		PhotonPlayer[] pl = PhotonNetwork.playerList;
		foreach (PhotonPlayer _photonPlayer in pl)
		{
			Debug.Log("_photonPlayer.name: " + _photonPlayer.name);
			// Names are compared exactly, and only the first match in playerList is acted on.
			if(_photonPlayer.name == search_player_name)
			{
				Debug.Log("Search_Player OK==========================");
				_PhotonView.RPC("Net_Player_Quit", _photonPlayer);
				break;
			}
		}
	}
	
	void Search_Player_Set_Data()
	{
		PhotonPlayer[] pl = PhotonNetwork.playerList;
		foreach (PhotonPlayer _photonPlayer in pl)
		{
			Debug.Log("_photonPlayer.name: " + _photonPlayer.name);
			if(_photonPlayer.name == search_player_name)
			{
				Debug.Log("Search_Player_Set_Data OK==========================");
				
				// These fixed values are written into the matched player's saved data through
				// Net_Player_Set_Data.
				int _EFFECT_WOLF_FIRE = 2;
				int _PLAYER_GRADE = 22;
				int _STATUS_LEVEL_0 = 81;
				int _STATUS_LEVEL_1 = 20;
				int _STATUS_LEVEL_2 = 47;
				int _STATUS_LEVEL_3 = 30;
				_PhotonView.RPC("Net_Player_Set_Data", _photonPlayer, 
					_EFFECT_WOLF_FIRE, 
					_PLAYER_GRADE, 
					_STATUS_LEVEL_0,
					_STATUS_LEVEL_1,
					_STATUS_LEVEL_2,
					_STATUS_LEVEL_3
				);
				
				break;
			}
		}
	}
	
	void Search_Player_Set_Hack()
	{
		PhotonPlayer[] pl = PhotonNetwork.playerList;
		foreach (PhotonPlayer _photonPlayer in pl)
		{
			Debug.Log("_photonPlayer.name: " + _photonPlayer.name);
			if(_photonPlayer.name == search_player_name)
			{
				Debug.Log("Search_Player_Set_Hack OK==========================");
				_PhotonView.RPC("Net_Player_Quit", _photonPlayer);
				break;
			}
		}
	}

	[RPC]
	void Net_Rcv_Player_Data(
						PhotonPlayer player,
						string _USER_ID,
						int _EFFECT_WOLF_FIRE, 
						int _PLAYER_GRADE,
						int level_attack,
						int level_defence,
						int level_move,
						int level_strength,
						int honor,
						string deviceUniqueIdentifier
					)
	{
		// For example, levels 81, 20, 47 and 30 give a total of 178.
		int _PLAYER_TOTAL_LEVEL = level_attack + level_defence + level_move + level_strength;
		Debug.Log("_USER_ID: " + _USER_ID + " / " + _EFFECT_WOLF_FIRE + " / " + _PLAYER_GRADE + " / " + honor + " / " + _PLAYER_TOTAL_LEVEL);
		
		// These limits apply whatever player_out_flag is.
		if(_PLAYER_GRADE > player_out_grade || _PLAYER_GRADE < 0 || honor > 1000000)
		{
			Debug.Log("+++++++++++++++++++++++HACK _PLAYER_GRADE OUT");
			_PhotonView.RPC("Net_Player_Quit", player);
			Debug.Log("+++++++++++++++++++++++HACK _PLAYER_GRADE OUT");
			return;
		}
		
		// A total level of 50,000 or more, or a negative total, makes the sender quit.
		if(_PLAYER_TOTAL_LEVEL >= 50000 || _PLAYER_TOTAL_LEVEL < 0)
		{
			Debug.Log("+++++++++++++++++++++++HACK _PLAYER_TOTAL_LEVEL OUT");
			_PhotonView.RPC("Net_Player_Quit", player);
			Debug.Log("+++++++++++++++++++++++HACK _PLAYER_TOTAL_LEVEL OUT");
			return;
		}
		
		need_point = LevelUP(0, level_attack);
		need_point += LevelUP(1, level_defence);
		need_point += LevelUP(2, level_move);
		need_point += LevelUP(3, level_strength);
		
		Debug.Log("need_point: " + need_point);
		
		if(player_out_flag == true)
		{
			if((_PLAYER_GRADE > player_out_grade || _PLAYER_GRADE < 0))
			{
				Debug.Log("HACK _PLAYER_GRADE OUT");
				Debug.Log("+++++++++++++++++++++++HACK _PLAYER_POINT OUT");
				_PhotonView.RPC("Net_Player_Quit", player);
				Debug.Log("+++++++++++++++++++++++HACK _PLAYER_POINT OUT");
				return;
			}
			
			// For players whose EFFECT_WOLF_FIRE is not 2, the allowed cost rises with grade.
			// Below grade 21 the cost must not exceed 1,000,000; below grade 41, 10,000,000; below
			// grade 71, 50,000,000. Players at grade 71 and up, and players with the value 2, skip
			// this tier check.
			if((_EFFECT_WOLF_FIRE != 2 && _PLAYER_GRADE < 21))
			{
				if(need_point > 1000000)
				{
					Debug.Log("21+++++++++++++++++++++++HACK _PLAYER_POINT OUT");
					_PhotonView.RPC("Net_Player_Quit", player);
					Debug.Log("21+++++++++++++++++++++++HACK _PLAYER_POINT OUT");
					return;
				}
			}
			else if((_EFFECT_WOLF_FIRE != 2 && _PLAYER_GRADE < 41))
			{
				if(need_point > 10000000)
				{
					Debug.Log("41+++++++++++++++++++++++HACK _PLAYER_POINT OUT");
					_PhotonView.RPC("Net_Player_Quit", player);
					Debug.Log("41+++++++++++++++++++++++HACK _PLAYER_POINT OUT");
					return;
				}
			}
			else if((_EFFECT_WOLF_FIRE != 2 && _PLAYER_GRADE < 71))
			{
				if(need_point > 50000000)
				{
					Debug.Log("71+++++++++++++++++++++++HACK _PLAYER_POINT OUT");
					_PhotonView.RPC("Net_Player_Quit", player);
					Debug.Log("71+++++++++++++++++++++++HACK _PLAYER_POINT OUT");
					return;
				}
			}
			
			// Honor must keep pace with cost. With EFFECT_WOLF_FIRE 0, a cost over 100,000,000
			// needs honor above cost/200,000, so a cost of 400,000,000 needs honor above 2,000.
			// Any other value applies cost over 1,000,000,000 and cost/800,000 instead.
			if(_EFFECT_WOLF_FIRE == 0)
			{
				if(need_point > 100000000 && honor <= need_point/200000)
				{
					Debug.Log("+++++++++++++++++++++++HACK _PLAYER_HONOR OUT FREE");
					_PhotonView.RPC("Net_Player_Quit", player);
					Debug.Log("+++++++++++++++++++++++HACK _PLAYER_HONOR OUT FREE");
					return;
				}
			}
			else
			{
				if(need_point > 1000000000 && honor <= need_point/800000)
				{
					Debug.Log("+++++++++++++++++++++++HACK _PLAYER_HONOR OUT NO FREE");
					_PhotonView.RPC("Net_Player_Quit", player);
					Debug.Log("+++++++++++++++++++++++HACK _PLAYER_HONOR OUT NO FREE");
					return;
				}
			}
		}
	}
	
	[RPC]
	void Net_Player_Quit()
	{
		// PASS is saved before quitting; it is the same key HackCheck writes when its limit is
		// reached.
		EncryptedPlayerPrefs.SetInt("PASS",1);
		Application.Quit();
	}
	
	[RPC]
	void Net_Player_Set_Data(
							int _EFFECT_WOLF_FIRE, 
							int _PLAYER_GRADE,
							int level_attack,
							int level_defence,
							int level_move,
							int level_strength
							)
	{
		Debug.Log("Net_Player_Set_Data===========================================");
		// Overwrites the receiver's saved values directly with the sent ones, without the range
		// checks in Net_Rcv_Player_Data.
		EncryptedPlayerPrefs.SetInt("EFFECT_WOLF_FIRE", _EFFECT_WOLF_FIRE);
		EncryptedPlayerPrefs.SetInt("PLAYER_GRADE", _PLAYER_GRADE);
		EncryptedPlayerPrefs.SetInt("STATUS_LEVEL_0", level_attack);
		EncryptedPlayerPrefs.SetInt("STATUS_LEVEL_1", level_defence);
		EncryptedPlayerPrefs.SetInt("STATUS_LEVEL_2", level_move);
		EncryptedPlayerPrefs.SetInt("STATUS_LEVEL_3", level_strength);
	}
}
