/*
 * Connects with settings version "0.1", joins a random room or creates an unnamed 20-player one,
 * then spawns a fixed player prefab at a fixed position.
 */
using UnityEngine;

public class Network : MonoBehaviour {
	
	private static PhotonView ScenePhotonView;
	
public static int playerWhoIsIt = 0;

	void Start () 
	{
		PhotonNetwork.ConnectUsingSettings("0.1");
		
		ScenePhotonView = GetComponent<PhotonView> ();
	}
	


	

	void OnJoinedLobby()
	{
		Debug.Log("OnJoinedLobby");
		
		PhotonNetwork.JoinRandomRoom();
	}

	void OnPhotonRandomJoinFailed() {
		Debug.Log("OnPhotonRandomJoinFailed");
		PhotonNetwork.CreateRoom(null, true,true, 20);
	}

	void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom");

	       // Only a client alone in the room, as the first one in, records its own ID as
	       // playerWhoIsIt.
	       if(PhotonNetwork.playerList.Length == 1)
        {
            playerWhoIsIt = PhotonNetwork.player.ID; // PhotonNetwork.player is your local player.
        }

		PhotonNetwork.Instantiate("Tiger Player Network", new Vector3(250.3316f, 0.7392759f, 99.71061f), Quaternion.identity, 0);
	}


	void Update(){
		
	}

	
}
