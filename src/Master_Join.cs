/*
 * Connects the client to Photon for the loaded map scene, joins or creates a room sized for that
 * map, and spawns the local player's networked wolf once inside. Start adds suffixes to the app
 * version from stored values before connecting. Photon only matches clients that share an app
 * version, so the suffixes split players into separate pools. The callbacks then run from lobby to
 * random join, and on to JoinOrCreateRoom if that join fails, then OnJoinedRoom and Create_Player.
 * OnReceivedRoomListUpdate and JoinOrCreateRoom share receivedRoomList. Every connection and room
 * failure callback ends in Set_Notice_Network, which MOVE_SCENE_FLAG can silence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Master_Join : MonoBehaviour 
{
	
	/// <summary>
	/// Base version string passed to Photon; Start appends suffixes to it before connecting, e.g.
	/// "1.0" can become "1.0_FIRST_ZONE_GRADE+pass".
	/// </summary>
	public string appVersion = "1.0";
	/// <summary>
	/// Port and appID are only used on the SERVER_SELECTED == 0 path, which connects to a fixed
	/// master address.
	/// </summary>
	public int port = 5055;
	public string appID;
	
	private PhotonView ScenePhotonView;

	
	public UILabel label;
	/// <summary>
	/// Indexed by WOLF_BLOOD in Create_Position; each entry's child transforms are the candidate
	/// spawn points for that wolf type.
	/// </summary>
	public GameObject[] respawn_positions;
	
	private bool set_terrain_flag;
	 
	void Start()
	{	
		

		// The 21-entry key table is filled first, ahead of every EncryptedPlayerPrefs read that
		// follows in Start.
		EncryptedPlayerPrefs.keys = new string[21];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_01";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_02";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_03";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_04";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_05";
		EncryptedPlayerPrefs.keys[5] = "KEY_PLACEHOLDER_06";
		EncryptedPlayerPrefs.keys[6] = "KEY_PLACEHOLDER_07";
		EncryptedPlayerPrefs.keys[7] = "KEY_PLACEHOLDER_08";
		EncryptedPlayerPrefs.keys[8] = "KEY_PLACEHOLDER_09";
		EncryptedPlayerPrefs.keys[9] = "KEY_PLACEHOLDER_10";
		EncryptedPlayerPrefs.keys[10] = "KEY_PLACEHOLDER_11";
		EncryptedPlayerPrefs.keys[11] = "KEY_PLACEHOLDER_12";
		EncryptedPlayerPrefs.keys[12] = "KEY_PLACEHOLDER_13";
		EncryptedPlayerPrefs.keys[13] = "KEY_PLACEHOLDER_14";
		EncryptedPlayerPrefs.keys[14] = "KEY_PLACEHOLDER_15";
		EncryptedPlayerPrefs.keys[15] = "KEY_PLACEHOLDER_16";
		EncryptedPlayerPrefs.keys[16] = "KEY_PLACEHOLDER_17";
		EncryptedPlayerPrefs.keys[17] = "KEY_PLACEHOLDER_18";
		EncryptedPlayerPrefs.keys[18] = "KEY_PLACEHOLDER_19";
		EncryptedPlayerPrefs.keys[19] = "KEY_PLACEHOLDER_20";
		EncryptedPlayerPrefs.keys[20] = "KEY_PLACEHOLDER_21";


		// Cleared on every scene start so Set_Notice_Network can show the network popup here; any
		// value above 0 makes it return early.
		PlayerPrefs.SetInt("MOVE_SCENE_FLAG", 0);
		
		
		ScenePhotonView = GetComponent<PhotonView> ();
		
		// Only these four maps get the first-zone suffix. With FIRST_ZONE_GRADE 10 and
		// PLAYER_GRADE 7, 10 > 0 and 10 >= 7, so the version becomes "1.0_FIRST_ZONE_GRADE". A
		// stored 0 never adds it.
		if( Application.loadedLevelName == "WolfOnline_Map_Mountain" ||	
		Application.loadedLevelName == "WolfOnline_Map_Snow" ||			
		Application.loadedLevelName == "WolfOnline_Map_Wild"  ||		
		Application.loadedLevelName == "WolfOnline_Map_Fish" 		
		){			
			int player_grade = EncryptedPlayerPrefs.GetInt("PLAYER_GRADE");
			int _grade = EncryptedPlayerPrefs.GetInt("FIRST_ZONE_GRADE");
			if(_grade > 0 && _grade >= player_grade){
				
				appVersion += "_FIRST_ZONE_GRADE";
			}
		}
		
		// hackcheck
        int pass = EncryptedPlayerPrefs.GetInt("PASS");
        // A nonzero PASS flag or a true result from Local_Hackcheck adds "+pass". It is appended
        // after the zone suffix, so both together give "1.0_FIRST_ZONE_GRADE+pass".
        if (pass != 0 || Local_Hackcheck() )
        {
			appVersion += "+pass";

        }
		
		
		
		// The version must be final before these calls because it is passed into the connection. A
		// value of 0, also what an unset key reads as here, picks the fixed US address. Any other
		// value lets Photon choose the best cloud region.
		int SERVER_SELECTED = EncryptedPlayerPrefs.GetInt("SERVER_SELECTED");
		if(SERVER_SELECTED == 0 ){
			
			string cloudServerUSBest 	= "app-us.exitgamescloud.com";
			PhotonNetwork.ConnectToMaster(cloudServerUSBest, this.port, this.appID, this.appVersion);
		}else{
			PhotonNetwork.ConnectToBestCloudServer(appVersion);
		}
	}

                    

public static int playerWhoIsIt = 0;

	
	
	
    /// <summary>
    /// Returns true when stored progress is out of range. That means a grade above 75 or below 0,
    /// status levels summing to 50000 or more or below 0, or the three assist counters summing to
    /// 1000000 or more. For example, four levels of 20000 each total 80000 and return true.
    /// </summary>
    bool Local_Hackcheck()
    {
        int _PLAYER_GRADE = EncryptedPlayerPrefs.GetInt("PLAYER_GRADE");
        int STATUS_LEVEL_0 = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_0");
        int STATUS_LEVEL_1 = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_1");
        int STATUS_LEVEL_2 = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_2");
        int STATUS_LEVEL_3 = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_3");
        float total_level = STATUS_LEVEL_0 + STATUS_LEVEL_1 + STATUS_LEVEL_2 + STATUS_LEVEL_3;
        float honor = EncryptedPlayerPrefs.GetInt("PLAYER_ASSIST_0" )+ EncryptedPlayerPrefs.GetInt("PLAYER_ASSIST_1" )+ EncryptedPlayerPrefs.GetInt("PLAYER_ASSIST_2" );
     
      
        Debug.Log("Local_Hackcheck _PLAYER_GRADE: " + _PLAYER_GRADE );
        Debug.Log("Local_Hackcheck total_level: " + total_level );
        Debug.Log("Local_Hackcheck honor: " + honor );
        if ( _PLAYER_GRADE > 75 || _PLAYER_GRADE < 0 ||  
		total_level >= 50000 || total_level < 0 || 
		honor >= 1000000 
		)
        {
            return true;
        }
        return false;
    }




	/// <summary>
	/// Shows the player total over the listed rooms, then tries a random join. A failed join comes
	/// back through OnPhotonRandomJoinFailed.
	/// </summary>
	void OnJoinedLobby()
	{
		Debug.Log("OnJoinedLobby");	
		int player_count = 0;	
		
		RoomInfo[] roomAry = PhotonNetwork.GetRoomList();
		Debug.Log("PhotonNetwork.GetRoomList(): " + roomAry.Length);
		foreach(RoomInfo roomInfo in PhotonNetwork.GetRoomList())
        {
			// Total players over every listed room; it goes into the label before the random join,
			// and again when the room list arrives.
			player_count += roomInfo.playerCount;
			Debug.Log("=================================");
			Debug.Log("=================================");
			Debug.Log("game: " + roomInfo.name);			
		}
		label.text = "Game server is online with " + player_count + " users playing";
		PhotonNetwork.JoinRandomRoom();
	}
		
	/// <summary>
	/// A coroutine is used so the room list has up to two seconds to arrive before a room is
	/// created.
	/// </summary>
	void OnPhotonRandomJoinFailed() {
		
		StartCoroutine( JoinOrCreateRoom() );
		
	}
		
		
	/// <summary>
	/// Set only by OnReceivedRoomListUpdate and read by JoinOrCreateRoom to stop waiting. Once true
	/// it stays true for this component.
	/// </summary>
	bool receivedRoomList;

	/// <summary>
	/// Marks the list as received and refreshes the label with the same per-room player sum as
	/// OnJoinedLobby.
	/// </summary>
	void OnReceivedRoomListUpdate() {
		receivedRoomList = true;
		RoomInfo[] roomInfo = PhotonNetwork.GetRoomList();
		Debug.Log("=================================");
		Debug.Log("OnReceivedRoomListUpdate=================================");
		Debug.Log("=================================");
		Debug.Log("roomInfo.Length: " + roomInfo.Length);
		int player_count = 0;
		foreach(RoomInfo roomInfo_each in roomInfo)
        {
			player_count += roomInfo_each.playerCount;
			Debug.Log("game: " + roomInfo_each.name);			
		}
		label.text = "Game server is online with " + player_count + " users playing";
		
		
	}

	
	/// <summary>
	/// Waits for the room list, picks the maximum players for the current map, and creates a
	/// uniquely named room.
	/// </summary>
	IEnumerator JoinOrCreateRoom()
	{
		float timeOut = Time.time + 2.0f;
		// Yielding 0 resumes next frame, so the loop ends after 2 seconds or as soon as a room
		// list has arrived, whichever comes first.
		while (Time.time < timeOut && !receivedRoomList) {
			yield return 0;
		}
	
		int room_count=0;	
		
		if(Application.loadedLevelName == "WolfOnline_Map_Field"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_FIELD");
		}else if(Application.loadedLevelName == "WolfOnline_Map_Fish"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_FISH");
		}else if(Application.loadedLevelName == "WolfOnline_Map_Lava"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_LAVA");
		}else if(Application.loadedLevelName == "WolfOnline_Map_Mountain"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_MOUTAIN");
		}else if(Application.loadedLevelName == "WolfOnline_Map_Snow"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_SNOW");
		}else if(Application.loadedLevelName == "WolfOnline_Map_Wild"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_WILD");
		}else if(Application.loadedLevelName == "WolfOnline_Map_Wild_Guardian"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_WILD_GUARDIAN");
		}else if(Application.loadedLevelName == "WolfOnline_Map_Mountain_Guardian"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_MOUNTAIN_GUARDIAN");
		}else if(Application.loadedLevelName == "WolfOnline_Map_Snow_Guardian"){
			room_count = EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_SNOW_GUARDIAN");
		}
		// A missing or non-positive stored maximum, or a scene not listed above, falls back to 20
		// players.
		if(room_count <= 0){
			room_count = 20;
		}
		Debug.Log(" Create Room & Max Room Count: " + room_count );
					
		
		int roomCount=0;
		foreach(RoomInfo roomInfo in PhotonNetwork.GetRoomList() ) {
			roomCount++;
		}
		// The name joins the scene name, the count of listed rooms and the current local time. On
		// Lava with 3 listed rooms it starts "TestRoomWolfOnline_Map_Lava3", then the date-time
		// text, so repeated creations rarely collide.
		string roomName = "TestRoom"+ Application.loadedLevelName + roomCount + System.DateTime.Now ;		
		
		PhotonNetwork.CreateRoom(roomName, new RoomOptions() { maxPlayers = room_count }, null);
		
	}
	


	/// <summary>
	/// Spawns the local player first. The master client then builds the scene objects, while any
	/// other client posts a join message to the chat. The Photon player name is set from USER_ID
	/// only after these steps.
	/// </summary>
	void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom");	
		
		
		Create_Player();
		
		

		// Only the master client calls Create_SceneObject, so scene objects are created once per
		// room and not by every joiner.
		if(PhotonNetwork.isMasterClient){
			LoadSceneObject[] load= FindObjectsOfType(typeof(LoadSceneObject)) as LoadSceneObject[];
			foreach (LoadSceneObject _obj in load)
			{
	        	_obj.Create_SceneObject();
			}	




		}else{

			GameObject Chat_Input =  GameObject.Find("Chat Input");	
			if(	Chat_Input ){
				Chat_Input.SendMessage("Send_Join_Message",EncryptedPlayerPrefs.GetString("USER_ID"),SendMessageOptions.DontRequireReceiver);
			}

		}

		Debug.Log("PhotonNetwork.room.maxPlayers===================== " + PhotonNetwork.room.maxPlayers);
		PhotonNetwork.playerName = EncryptedPlayerPrefs.GetString("USER_ID");
		Debug.Log("PhotonNetwork PhotonNetwork.playerName: " + PhotonNetwork.playerName );
	}



	public void Test_Create_Player(){

		Create_Player();
	}

	/// <summary>
	/// Builds the prefab name from WOLF_BLOOD and the matching WOLF_SELECTE_ entry. WOLF_BLOOD 2
	/// with WOLF_SELECTE_2 = 5 gives "2 wolf 5 Player". It then spawns that prefab at a spawn point
	/// for the wolf type and turns off the grayscale effect that Network_Create_Ragdoll turns on.
	/// </summary>
	void Create_Player(){



		string load_object="";
		int wolf_type = EncryptedPlayerPrefs.GetInt("WOLF_BLOOD");
		load_object = wolf_type  + " wolf "+ EncryptedPlayerPrefs.GetInt("WOLF_SELECTE_"+ EncryptedPlayerPrefs.GetInt("WOLF_BLOOD")) + " Player";
		
		Debug.Log("wolf: " + load_object );
		Transform _transform =  Create_Position(wolf_type);

		
		StartCoroutine( Create_Object(load_object , _transform ) );		
		

		Camera.main.GetComponent<GrayscaleEffect>().enabled = false;

	}


	void OnPhotonPlayerConnected(PhotonPlayer player) {
	}

	public static void TagPlayer(int playerID) {
	}


	/// <summary>
	/// Instantiates over Photon in group 0 and forces uniform scale from the spawn point's x. A
	/// spawn scale of (1.5, 1, 2) gives the player (1.5, 1.5, 1.5).
	/// </summary>
	public IEnumerator Create_Object(string load_object, Transform _transform){
		GameObject player = PhotonNetwork.Instantiate(load_object, _transform.position , _transform.rotation , 0);
		
		player.transform.localScale = new Vector3(_transform.localScale.x , _transform.localScale.x , _transform.localScale.x);
		yield return null;
	}


	
	
	/// <summary>
	/// Finds the first PhotonView whose owner matches target, looks up a ChatParticipant in its
	/// children and logs it, then stops searching.
	/// </summary>
	[RPC]	void Master_Join_Set_User_ID(int target , string ID){
		Debug.Log("Master_Join_Set_User_ID");
		PhotonView[] photon_views= FindObjectsOfType(typeof(PhotonView)) as PhotonView[];
		foreach (PhotonView obj in photon_views)
		{
	        if(obj.ownerId == target){
				Debug.Log("Master_Join_Set_User_ID: " + obj.gameObject.name); 
				ChatParticipant chatParticipant = obj.gameObject.GetComponentInChildren<ChatParticipant>();
				Debug.Log("chatParticipant==========" + chatParticipant);
				
				break;
			}
        }
		
	}
	
	void OnPhotonPlayerDisconnected(PhotonPlayer player) {
		Debug.Log("Disconnected: " + player);
		
	}
	
	/// <summary>
	/// When this client has just become master, it asks an object named "Admob", if one exists, to
	/// remove its banner.
	/// </summary>
	void OnMasterClientSwitched()
	{
		Debug.Log("OnMasterClientSwitched");
		if(PhotonNetwork.isMasterClient){
			
			GameObject admob =  GameObject.Find("Admob");
			if(admob){
				 admob.SendMessage("DestroyBannerView",SendMessageOptions.DontRequireReceiver);
			}
			
		}
		
		
	}
	
	
	
	void OnGUI()
    {
    }
	
	/// <summary>
	/// Turns the camera gray, removes the player over the network, then spawns the ragdoll prefab
	/// named in RAGDOLL_NAME at the player's transform. StartCoroutine runs Create_Object up to its
	/// first yield at once, so the ragdoll is instantiated within this call.
	/// </summary>
	void Network_Create_Ragdoll(GameObject player){
		string load_object = EncryptedPlayerPrefs.GetString("RAGDOLL_NAME");
		GameObject Camera_obj = Camera.main.gameObject;
		Camera_obj.GetComponent<GrayscaleEffect>().enabled = true;
		Transform _transform = player.GetComponent<Transform>();
		PhotonNetwork.Destroy(player); 
			StartCoroutine( Create_Object(load_object , _transform ) );
		
		
		
	}

	 
	
	/// <summary>
	/// GetComponentsInChildren includes the parent itself at index 0, and the int Random.Range
	/// excludes its maximum. So 4 child points give Length 5 and an index from 1 to 4, never the
	/// parent. The chosen point's yaw, with a pitch of 20, is sent to the main camera.
	/// </summary>
	public Transform Create_Position(int position_type){
		
		Transform[] t = respawn_positions[ position_type ].GetComponentsInChildren<Transform>();
		
		int ran =	UnityEngine.Random.Range(1,t.Length);
		
		Vector2 temp = new Vector2(t[ran].eulerAngles.y,20.0f);
		Camera.main.SendMessage("Set_originRotation",temp,SendMessageOptions.DontRequireReceiver);
		
		
		return  t[ran];
		
	}
	
		
	
	/// <summary>
	/// Connection failures, disconnects and room create or join failures all route to the same
	/// popup.
	/// </summary>
	void OnConnectionFail(DisconnectCause cause) {
        Set_Notice_Network();

    }
    void OnFailedToConnectToPhoton(DisconnectCause cause) {
        Set_Notice_Network();

    }

    void OnDisconnectedFromPhoton()
    {
        Set_Notice_Network();

    }
 
    void OnPhotonCreateRoomFailed()
    {
        Set_Notice_Network();
    }

    void OnPhotonJoinRoomFailed()
    {
        Set_Notice_Network();
    }
	void OnApplicationQuit(){
		Debug.Log("OnApplicationQuit");
		
		if(PhotonNetwork.connected){
			PhotonNetwork.Disconnect();
		}
		
		
	}
	
 
	/// <summary>
	/// Pausing while connected or connecting disconnects. This can in turn lead to
	/// OnDisconnectedFromPhoton and the network popup.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		Debug.Log("OnApplicationPause: " + pauseStatus);
		
		if(pauseStatus && PhotonNetwork.connectionState != ConnectionState.Disconnected){
			PhotonNetwork.Disconnect();
		}
		
		
		
	}

	/// <summary>
	/// Shows at most one network popup. It returns if one tagged Popup_Network already exists or
	/// MOVE_SCENE_FLAG is above 0. Otherwise it loads the prefab from Resources and parents it
	/// under the HUD popup root.
	/// </summary>
	void Set_Notice_Network(){

		GameObject Popup_Network = GameObject.FindWithTag("Popup_Network");
		if(Popup_Network){
			return;
			
		}

		int move_scene = PlayerPrefs.GetInt("MOVE_SCENE_FLAG");
		if(move_scene > 0){
			return;
		}


		GameObject obj = Instantiate(Resources.Load("Popup_Network", typeof(GameObject))) as GameObject;
	    NGUITools.AddChild_NoCreateObject(HUDRoot_Popup.go , obj );
		

		
		
	}

	
}
