/*
 * Connects to a Photon master server, waits in the lobby, then joins each listed room in turn and
 * calls _HackSearch.Send_Player_Data in every room it enters. server_cur and appVersion_cur pick
 * entries from the Inspector arrays. room_join_cur walks the room list and advances on each
 * attempt, so a failed join moves on to the next room. When the list is used up, it disconnects.
 */
using UnityEngine;
using System.Collections;

public class WolfOnline_Auto_Hackcheck : MonoBehaviour {

	public UILabel label_Player_Count;
	
	public string appID = "YOUR_PHOTON_APP_ID";
	public int port = 5055;
	public string[] server;
	public string[] appVersion;

	public UILabel label_Network_State;

	public UILabel label_server;

	private int appVersion_cur = 0;
	private int server_cur = 0;

	private RoomInfo[] roomInfos;

	private int room_join_cur;

	public HackSearch _HackSearch;

	// Use this for initialization
	void Start () {
		Connection_Server ();
	}

	void Update (){
		label_Network_State.text = PhotonNetwork.connectionState.ToString ();
	}

	public void Start_Auto_Hackcheck () {
		StartCoroutine(GetRoomList());
	}

	public void End_Auto_Hackcheck () {
		Debug.Log ("End_Auto_Hackcheck");
		if ( PhotonNetwork.connectionState != ConnectionState.Disconnected ) {
			PhotonNetwork.Disconnect ();
		}
	}

	void Connection_Server () {
		if ( PhotonNetwork.connectionState != ConnectionState.Disconnected ) {
			PhotonNetwork.Disconnect ();
		}

		Debug.Log ("server[ server_cur ]: " + server [server_cur]);
		Debug.Log ("appVersion[ appVersion_cur ]: " + appVersion [appVersion_cur]);

		label_server.text = server [server_cur];

		PhotonNetwork.ConnectToMaster (server [server_cur], port, appID, appVersion[appVersion_cur]);
	}

	void OnJoinedLobby () {
		StartCoroutine(GetRoomList());
	}

	IEnumerator GetRoomList(){
		// The room list is read once, five seconds after this starts; rooms listed later are not
		// seen.
		yield return new WaitForSeconds(5f);
		roomInfos = PhotonNetwork.GetRoomList ();
		Debug.Log ("roomInfos: " + roomInfos.Length);
		foreach (RoomInfo _RoomInfo in roomInfos) {
			Debug.Log ("room: " + _RoomInfo.name + " / " + _RoomInfo.playerCount );
		}

		Start_Join ();
	}

	void Start_Join () {
		// room_join_cur is never reset, so a later pass ends at once unless the new list is
		// longer.
		if ( roomInfos.Length > room_join_cur ) {
			PhotonNetwork.JoinRoom( roomInfos[room_join_cur].name );
			room_join_cur++;
		} else {
			End_Auto_Hackcheck();
		}
	}

	void OnApplicationPause (bool pauseStatus) {
		Debug.Log ("OnApplicationPause: " + pauseStatus);
		// Disconnects only when the app pauses, not when it resumes.
		if ( PhotonNetwork.connectionState != ConnectionState.Disconnected && pauseStatus) {
			PhotonNetwork.Disconnect ();
		}
	}

	void OnJoinedRoom () {
		Debug.Log ("OnJoined=======================");
		_HackSearch.Send_Player_Data ();

	}
	
	void OnPhotonJoinRoomFailed(){
		Debug.Log ("OnJoinedRoomFailed=======================");
		Start_Join ();
	}
}
