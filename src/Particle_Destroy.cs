using UnityEngine;

public class Particle_Destroy : MonoBehaviour {

	
	private PhotonView _PhotonView;

	// Use this for initialization
	void Start () {
		_PhotonView = GetComponent<PhotonView>();
		
	}
	
	// Update is called once per frame
	void Update () {
		 // Only the owner destroys, and only once the effect has stopped; the network destroy
		 // removes it on every client.
		 if (_PhotonView.isMine && particleSystem.isPlaying == false) {
            PhotonNetwork.Destroy(gameObject);
        }
	}
}
