/*
 * Owner copies send rigidbody position and velocity. Remote copies go kinematic and glide from
 * their current position toward a predicted point.
 */
using UnityEngine;

public class Network_Rigidbody_Remote : MonoBehaviour {

	 
		private float lastSynchronizationTime = 0f;
		private float syncDelay = 0f;
		private float syncTime = 0f;
		private Vector3 syncStartPosition = Vector3.zero;
		private Vector3 syncEndPosition = Vector3.zero;
		
		private PhotonView _PhotonView;

	
		
			// Use this for initialization
	void Start () 
	{		
		
		_PhotonView = GetComponent<PhotonView>();
		
		
		 if(!_PhotonView.isMine){
			rigidbody.isKinematic = true;
		 }
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only remote copies interpolate; the owner's rigidbody moves under its own physics.
		if(!_PhotonView.isMine) SyncedMovement();
	}


		
	 void SyncedMovement(){
		syncTime += Time.deltaTime;
		// Vector3.Lerp clamps t to 1, so once syncTime passes syncDelay the body rests at the
		// predicted end until the next packet.
		rigidbody.position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncTime / syncDelay);
	}
	

	
		 
		
    	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        { 
			if (stream.isWriting)
	        {
				Debug.Log("isWriting===================================");
// We own this player: send the others our data
	            stream.SendNext(rigidbody.position);
   				stream.SendNext(rigidbody.velocity);
            }
	        else
	        {
					Debug.Log("===================================");
// Network player, receive data
   		            Vector3 syncPosition = (Vector3)stream.ReceiveNext();
               		Vector3 syncVelocity = (Vector3)stream.ReceiveNext();			
       		 
			
				syncTime = 0f;
				// The delay is the time since the previous packet. The first packet measures from
				// 0, so its delay is the whole elapsed time.
				syncDelay = Time.time - lastSynchronizationTime;
				lastSynchronizationTime = Time.time;
	            // Extrapolates by one interval. Position (0,0,0), velocity (10,0,0) and a 0.1 s
	            // delay give an end of (1,0,0), reached 0.1 s later.
	            syncEndPosition = syncPosition + syncVelocity * syncDelay;
				syncStartPosition = rigidbody.position;
			}
        }	

	
}
