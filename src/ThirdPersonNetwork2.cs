/*
 * Syncs an animal over Photon with a smaller packet than ThirdPersonNetwork, carrying only state,
 * health and pose. In the scene named in Awake, the component removes itself and its PhotonView.
 * Elsewhere, the owner waits for terrain before moving, and remote copies are tagged Target, lose
 * their CharacterController and ease toward the received pose while playing idle, walk or run
 * clips.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Third person network.
/// </summary>
public class ThirdPersonNetwork2 : Photon.MonoBehaviour {
	
	public ThirdPersonController2 controllerScript;
	
	private Vector3 correctPlayerPos = Vector3.zero;		//We lerp towards this
	private Quaternion correctPlayerRot = Quaternion.identity;	//We lerp towards this

	private int attack_animation_cur ;
	private float temp_hp;
	
	private bool attackEffect_flag;
	private bool first_flag;
	
	public virtual void  Awake (){
		Debug.Log ("Create Player ");
		if( Application.loadedLevelName == "Life Of Black Tiger Scene Animals" ){
			// Destroy takes effect at the end of the frame, so it is the else branch that keeps
			// the rest of Awake from running in this scene.
			Destroy( this.GetComponent( typeof(PhotonView)	));
			Destroy( this);
		}else{
			controllerScript = (ThirdPersonController2)this.GetComponent( typeof(ThirdPersonController2));		
			temp_hp = controllerScript.hpmax;
			controllerScript.isControllable = false;		
			
			//Enable scripts on your player
			if (photonView.isMine) {			
				controllerScript.enabled = true;			
				GameObject Button_Attack = GameObject.Find("Button Attack");
				if(Button_Attack)
					Destroy(Button_Attack);				

				// The coroutine polls once a second and stops at the first check that finds a
				// Terrain-tagged object, unlocking movement at that point.
				StartCoroutine(CheckTerrain());
			}
			// 컨트롤러를 꺼준다.
			else {
				
				// Unlike in ThirdPersonNetwork, remote copies keep their controller enabled.
				controllerScript.enabled = true;
				this.gameObject.tag = "Target";
				CharacterController  controller_enemy=(CharacterController)GetComponent(typeof(CharacterController));
				if(controller_enemy)
					Object.DestroyImmediate(controller_enemy);
				
			}
			
			// Both owner and remote copies move to the Animal layer and get the view ID appended
			// to their name.
			this.gameObject.layer = LayerMask.NameToLayer("Animal");
			this.gameObject.name += photonView.viewID;
		}
		
	}

	public virtual IEnumerator CheckTerrain (){
		while(true){
			yield return new WaitForSeconds(1);			
			if(GameObject.FindWithTag("Terrain") ){	// 지형이 불러와졌는지 확인
				controllerScript.isControllable = true;
				GameObject panel_progress = GameObject.Find( "Panel_Progress");
				if(panel_progress)
					panel_progress.SetActive(false);
				
				GameObject uniweb = GameObject.FindWithTag("WebView");
				if(uniweb)
					uniweb.SendMessage( "Close", SendMessageOptions.DontRequireReceiver);	
				break;
				
			}			
		}
	}
	
	/// <summary>
	/// Four values are read back in the order they were written, so both sides must change
	/// together.
	/// </summary>
	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// Write Outgoing Stream Data
		if (stream.isWriting)
		{
			//Send controller input for others
			stream.SendNext(controllerScript._characterState);
			stream.SendNext(controllerScript.hp );
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			
		}
		//Network player, receive data
		else
		{
			controllerScript._characterState = (CharacterState) stream.ReceiveNext();	
			controllerScript.hp = (float) stream.ReceiveNext();
			correctPlayerPos = (Vector3)stream.ReceiveNext();	//Pos
			correctPlayerRot = (Quaternion)stream.ReceiveNext();//Rot
			// The first packet only seeds temp_hp, without snapping the pose, so spawning does not
			// trigger Blood. Later drops below the lowest health seen do trigger it.
			if(!first_flag){
				temp_hp = controllerScript.hp;
				first_flag = true;
			}
			if( temp_hp > controllerScript.hp ){
				temp_hp = controllerScript.hp;
				this.gameObject.SendMessage ("Blood",SendMessageOptions.DontRequireReceiver);}
		}
	}	
	
	// Update is called once per frame
	public virtual void Update (){
		if (!photonView.isMine)
		{
			
			{
				transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 5);
				transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 5);
				
				if (controllerScript._characterState == CharacterState.Idle) {	
						this.GetComponent<Animation>().CrossFade (controllerScript.idleAnimation.name);
					}else if (controllerScript._characterState == CharacterState.Walking) {
							this.GetComponent<Animation>().CrossFade (controllerScript.walkAnimation.name);
					}else if (controllerScript._characterState == CharacterState.Running) {
							this.GetComponent<Animation>().CrossFade (controllerScript.runAnimation.name);
					}
				
			}
		}
	}
}
