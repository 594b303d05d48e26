/*
 * Syncs a networked wolf over Photon. Awake sets up the owner's copy with an enabled controller,
 * camera, HUD and attack button, while remote copies are tagged as ours or enemy by layer and lose
 * their CharacterController. On the owner, OnPhotonSerializeView writes state, health, pose, reset
 * flag, body size, effect level and animation speed, and remote copies read them back in the same
 * order. Update on remote copies then eases toward the received pose, plays the clip for the
 * received state and fires attack effects and sounds at set points in the clip.
 */
using UnityEngine;

/// <summary>
/// Third person network.
/// </summary>
public class ThirdPersonNetwork : Photon.MonoBehaviour {
	
	public ThirdPersonController controllerScript;

	private Vector3 correctPlayerPos = Vector3.zero;		//We lerp towards this
	private Quaternion correctPlayerRot = Quaternion.identity;	//We lerp towards this

	private int attack_animation_cur ;
	private float temp_hp;

	private bool attackEffect_flag;
	private PlayerSound playerSound;
	private bool first_flag;

	private bool position_Reset; // 포지션 리셋
	private bool howl_flag;
	private float body_size = 1; 	// 몸의 사이즈
	private bool eat_flag;
	private int effect_wolf_fire_flag;

	public virtual void  Awake (){

		//////////// PlayerPefs 암호화 key 지정 2014 07 01 
		EncryptedPlayerPrefs.keys = new string[21];
		// The 21-entry key array has to be filled before any EncryptedPlayerPrefs read, including
		// the reads later in this method.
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

		controllerScript = (ThirdPersonController)GetComponent( typeof(ThirdPersonController));		
		playerSound = (PlayerSound)GetComponent(typeof(PlayerSound));
		temp_hp = controllerScript.hpmax;
		// Movement stays locked until CheckTerrain turns it back on, and only the owner's copy
		// runs CheckTerrain. temp_hp starts at full health.
		controllerScript.isControllable = false;		

		// 내가 켄것일 경우 컨트롤러를 켜주는 작업
		if (photonView.isMine) {	
			controllerScript.enabled = true;			
			CheckTerrain();

			// The camera and HUD messages use DontRequireReceiver, so nothing fails if no script
			// handles them. The HUD is switched on only while no map, info or notice popup is
			// open.
			Camera.mainCamera.gameObject.SendMessage( "Set_Camera_Target", this.gameObject.transform, SendMessageOptions.DontRequireReceiver);
			if(!Check_Popup())
				Camera.main.gameObject.SendMessage( "CharacterHUD_SetOnOff", true, SendMessageOptions.DontRequireReceiver);

			GameObject Button_Attack = GameObject.Find("Button Attack");
			if(Button_Attack)
				Button_Attack.SendMessage("SetTarget",this.gameObject, SendMessageOptions.DontRequireReceiver);

			// 이팩트 불켜주기

			effect_wolf_fire_flag = (int) EncryptedPlayerPrefs.GetInt("EFFECT_WOLF_FIRE");
			// A stored value of 0 is treated as effect level 1, so the level sent below is never
			// 0.
			if( effect_wolf_fire_flag == 0)
				effect_wolf_fire_flag = 1;
			this.gameObject.SendMessage ("Set_Effect_Wolf_Fire", effect_wolf_fire_flag,SendMessageOptions.DontRequireReceiver);
		
			if (PhotonNetwork.isMasterClient) {
				// 방장의 경우 광고를 지워준다.
				GameObject Admob = GameObject.Find("Admob");
				if(Admob)
					Admob.SendMessage ("DestroyBannerView",SendMessageOptions.DontRequireReceiver);
			}

		}
		// 컨트롤러를 꺼준다.
		else {
			controllerScript.enabled = false;
			// Remote copies compare their layer name with the layer saved for the local user to
			// decide which tag to use.
			string Owner_user_layer =EncryptedPlayerPrefs.GetString( "USER_WOLF_LAYER");
			// 소유자의 레이어일 경우 "OurWolf" 태그 붙여주기 
			if (LayerMask.LayerToName(this.gameObject.layer) == Owner_user_layer ) {
				this.gameObject.tag = "OurWolf";
			}
			// 소유자의 레이어가 아닐 경우 Enemy 태그를 붙여준다.
			else{
				this.gameObject.tag = "EnemyWolf";
			}
			
			CharacterController  controller_enemy=(CharacterController)GetComponent(typeof(CharacterController));
			if(controller_enemy)
				Object.DestroyImmediate(controller_enemy);
			
			this.gameObject.name += photonView.viewID;
		}
		
	}

	/// <summary>
	/// Returns true if any object tagged Popup_Map, Popup_Info or Popup_Notice exists. All three
	/// lookups always run.
	/// </summary>
	public virtual bool  Check_Popup (){
		bool flag = false;

		GameObject Temp_Obj = GameObject.FindWithTag("Popup_Map");
		if(Temp_Obj!=null)
			flag= true;
		Temp_Obj = GameObject.FindWithTag("Popup_Info");
		if(Temp_Obj!=null)
			flag= true;
		
		Temp_Obj = GameObject.FindWithTag("Popup_Notice");
		if(Temp_Obj!=null)
			flag= true;
		
		return flag;
	}
	/// <summary>
	/// Unlocks movement and removes the loading panel and any web view. Unlike the coroutine in
	/// ThirdPersonNetwork2, it does not wait for a terrain object.
	/// </summary>
	public virtual void CheckTerrain (){
		controllerScript.isControllable = true;
		GameObject panel_progress = GameObject.Find( "Panel_Progress");
		if(panel_progress)
			panel_progress.SetActive(false);

		GameObject uniweb = GameObject.FindWithTag("WebView");
		if(uniweb){
				uniweb.SendMessage( "Close", SendMessageOptions.DontRequireReceiver);
			Destroy(uniweb);
		}
	}

	/// <summary>
	/// The read order must mirror the write order exactly, ten values in all, because the stream
	/// carries no names. Adding a field means adding it at the same position on both sides.
	/// </summary>
	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// Write Outgoing Stream Data
		if (stream.isWriting){
			//Send controller input for others
			stream.SendNext(controllerScript._characterState);
			stream.SendNext(controllerScript.attack_animation_cur ); // 어떤 공격인지 보낸다
			stream.SendNext(controllerScript.hp ); // 체력을 보낸다.
			stream.SendNext(controllerScript.hpmax ); // 체력을 보낸다.

			stream.SendNext(transform.position); 	// 위치
			stream.SendNext(transform.rotation);	// 회전
			stream.SendNext(position_Reset); 		// 포지션 리셋

			stream.SendNext(controllerScript.body_size); // 몸의 크기
			stream.SendNext(effect_wolf_fire_flag);// 공격력에 따른 이팩트 보낸다.
			// Sends the playback speed of the default clip, and receivers apply it to their own
			// default clip.
			stream.SendNext( this.GetComponent<Animation>()[this.GetComponent<Animation> ().clip.name].speed ); // 모션 스피드
			// A reset goes out in one packet only, so Set_Position_Reset must be called again for
			// another snap.
			if(position_Reset)
				position_Reset = false;

		}
		//Network player, receive data
		else{
			controllerScript._characterState = (CharacterState) stream.ReceiveNext();	
			attack_animation_cur = (int)stream.ReceiveNext();
			controllerScript.hp = (float) stream.ReceiveNext();
			controllerScript.hpmax = (float) stream.ReceiveNext();
			correctPlayerPos = (Vector3)stream.ReceiveNext();	//Pos
			correctPlayerRot = (Quaternion)stream.ReceiveNext();//Rot
			position_Reset = (bool) stream.ReceiveNext(); 		// 포지션 리셋
			body_size = (float) stream.ReceiveNext();
			// The value is kept boxed so that object.Equals can compare it with the current level.
			// The effect message is resent only when the level changes.
			var  temp_effect_wolf_fire_flag =  stream.ReceiveNext();
			this.GetComponent<Animation>()[this.GetComponent<Animation> ().clip.name].speed = (float) stream.ReceiveNext();

			if( !object.Equals(temp_effect_wolf_fire_flag, effect_wolf_fire_flag) ){
				effect_wolf_fire_flag = (int)temp_effect_wolf_fire_flag;
				this.gameObject.SendMessage ("Set_Effect_Wolf_Fire", effect_wolf_fire_flag,SendMessageOptions.DontRequireReceiver);
			}

			// The first packet snaps straight to the received pose instead of easing from the
			// spawn point. It also seeds temp_hp so that the first reading does not count as
			// damage.
			if(!first_flag){
				temp_hp = controllerScript.hp;
				first_flag = true;
				transform.position = correctPlayerPos;
				transform.rotation = correctPlayerRot;
			}

			// temp_hp only moves down, so a Blood message fires on each drop below the lowest
			// health seen. After healing, hp must fall under that old low before it triggers
			// again.
			if( temp_hp > controllerScript.hp ){
				temp_hp = controllerScript.hp;
				this.gameObject.SendMessage ("Blood",SendMessageOptions.DontRequireReceiver);
			}

			if(position_Reset){
				position_Reset = false;
				transform.position = correctPlayerPos;
				transform.rotation = correctPlayerRot;
			}
		}		
	}	
	
	// Update is called once per frame
	public virtual void Update (){
		if (!photonView.isMine)
		{
			{
				// A factor of deltaTime*5 closes part of the gap each frame, about 8% at 60 FPS,
				// so remote copies trail the received pose smoothly.
				transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 5);
				transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 5);
				
				if (controllerScript._characterState == CharacterState.Idle) {	
						this.GetComponent<Animation>().CrossFade (controllerScript.idleAnimation.name);
	
					}else if (controllerScript._characterState == CharacterState.Walking) {
							this.GetComponent<Animation>().CrossFade (controllerScript.walkAnimation.name);
					}else if (controllerScript._characterState == CharacterState.Running) {
							this.GetComponent<Animation>().CrossFade (controllerScript.runAnimation.name);
					}else if (controllerScript._characterState == CharacterState.Attack) {
					
					if(attack_animation_cur == 0){		
						// A clip time of 0 marks the start of an attack. It arms the effect and
						// plays attack sound 0 once.
						if(this.GetComponent<Animation>()[controllerScript.attackAnimation.name].time == 0){
							attackEffect_flag = true;
							playerSound.SetAudioPlay2 (0,false,1);
						}
						
						this.GetComponent<Animation>().CrossFade (controllerScript.attackAnimation.name);
						if(attackEffect_flag ){
							// The effect fires once, when the clip time passes its length divided
							// by attack_time. For example, a 1.2 s clip with attack_time 2 fires
							// at 0.6 s.
							if(this.GetComponent<Animation>()[controllerScript.attackAnimation.name].time > this.GetComponent<Animation>()[controllerScript.attackAnimation.name].length/controllerScript.attack_time ){
								controllerScript.Attack_Effect(attack_animation_cur);
								attackEffect_flag = false;
							}				
						}
					}else{
						if(this.GetComponent<Animation>()[controllerScript.attackAnimation_2.name].time == 0){
							attackEffect_flag = true;
							playerSound.SetAudioPlay2 (0,false,1);
						}
						
						this.GetComponent<Animation>().CrossFade (controllerScript.attackAnimation_2.name);
						if(attackEffect_flag ){
							if(this.GetComponent<Animation>()[controllerScript.attackAnimation_2.name].time > 
							   this.GetComponent<Animation>()[controllerScript.attackAnimation_2.name].length/controllerScript.attack_time ){
								controllerScript.Attack_Effect(attack_animation_cur);
								attackEffect_flag = false;
							}				
						}
					}

						
					}else if (controllerScript._characterState == CharacterState.Eating) {
						// eat_flag and howl_flag keep the looping eat sound and the howl sound
						// from restarting every frame. Both clear once the state changes, and for
						// eating that also stops the audio.
						if(!eat_flag){
							eat_flag = true;
							playerSound.SetAudioPlay(1, true);
						}
							this.GetComponent<Animation>().CrossFade (controllerScript.eatAnimation.name);
					}else if (controllerScript._characterState == CharacterState.howl) {
						if(!howl_flag){
							howl_flag = true;
							playerSound.SetAudioPlay(2, false);
						}	
						this.GetComponent<Animation>().CrossFade (controllerScript.howlAnimation.name);
					}

			
				if(howl_flag){
					if(controllerScript._characterState != CharacterState.howl)
						howl_flag = false;
				}
				if(eat_flag){
					if(controllerScript._characterState != CharacterState.Eating){
						eat_flag = false;
						playerSound.AudioStop();
					}
				}

			}
			// This runs every frame on remote copies, but Set_Scale returns early when the scale
			// already matches.
			Set_Scale( body_size);
			
		}
	}

	/// <summary>
	/// Sets the flag that the owner sends on the next write, after which OnPhotonSerializeView
	/// clears it.
	/// </summary>
	public virtual void Set_Position_Reset ( bool flag  ){
			position_Reset = flag; // 포지션 리셋
	}


	public virtual void Set_Scale ( float size  ){
		if( size == this.transform.localScale.x)
				return;
		// Uniform scale is capped at 2.3, so a received 3.0 sets the scale to (2.3, 2.3, 2.3). The
		// fire effect is then told to resize.
		if( size >= 2.3f  )
			size = 2.3f;
		this.transform.localScale = new Vector3(size , size, size);
		this.gameObject.SendMessage ("Set_Effect_Wolf_Fire_Size", SendMessageOptions.DontRequireReceiver);
	}
}
