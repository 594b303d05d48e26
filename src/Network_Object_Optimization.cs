/*
 * On any copy not owned locally, removes its CharacterController and then this component, so only
 * the owner keeps that controller.
 */
using UnityEngine;

public class Network_Object_Optimization : MonoBehaviour 
{
	private static PhotonView ScenePhotonView;
	// Use this for initialization
	void Start () 
	{
		ScenePhotonView = GetComponent<PhotonView> ();
		
		if(!ScenePhotonView.isMine ){
			
			if(GetComponent<CharacterController>() ) { 					
			DestroyImmediate( GetComponent<CharacterController>() ) ;
			}	
			
			DestroyImmediate(this);
			
		}		
	}

}
