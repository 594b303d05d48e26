using UnityEngine;

/// <summary>
/// Connects to Photon and creates a room. This script iss optional and only available because 
/// we believe everyone wants to get started quickly and without coding.
/// </summary>
public class PhotonInit : MonoBehaviour
{
	void Awake()
	{
		PhotonNetwork.ConnectUsingSettings("1.0");
	}


	void OnJoinedLobby()
	{
		PhotonNetwork.JoinRandomRoom();
	}

	void OnPhotonRandomJoinFailed()
	{
		// The name is fixed, so creating the room fails if a room with that name is already there.
		PhotonNetwork.CreateRoom("MyRoom", true, true, 20);
	}

	void OnJoinedRoom()
	{
		// PhotonNetwork.Instantiate loads "Cube" by name from a Resources folder.
		PhotonNetwork.Instantiate("Cube", new Vector3(0, 0, 0), Quaternion.identity, 0);
	}

	void OnGUI()
	{
		GUILayout.Label(PhotonNetwork.connectionStateDetailed.ToString());
	}
}
