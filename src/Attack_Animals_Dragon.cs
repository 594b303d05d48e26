/*
 * Drives a boss dragon as a state machine held in the integer status, advanced once per frame from
 * Update through Check_State while isControll is set. Ground states (idle, patrol, chase, attack,
 * scream, flame) alternate with a flight cycle (take off, follow the WaypointCam waypoints, land),
 * and animation-driven states move on when their clip reaches its end. The shared timers
 * check_time and check_fly_time decide most transitions, and attack_triggers entries are switched
 * on and off per state. Damage, automatic healing and a Death coroutine change health. On death
 * the dragon dissolves, is removed over Photon, and tells a respawn object it may respawn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Attack_Animals_Dragon : MonoBehaviour
{
	public bool passive_flag;
    public int animal_kind = 0; // 0 : passive, 1 : active
    public float health = 100;
	public float health_Max = 100;
    /// <summary>
    /// Indexed by role: entry 0 is enabled during a melee attack, 1 during the scream and while
    /// hovering at waypoint 7, and 2 while the flame is active. Start and Death disable every
    /// entry, and the code indexes [2], so the array needs at least three.
    /// </summary>
    public Collider[] attack_triggers;
    public GameObject BloodEffect;
    public AnimationClip idleAnimation;
    public AnimationClip walkAnimation;
	public AnimationClip runAnimation;
	public AnimationClip attackAnimation;
	public AnimationClip flyAnimation;
	public AnimationClip fly_IdleAnimation;
	public AnimationClip fly_EndAnimation;
	public AnimationClip fly_StartAnimation;
	public AnimationClip deathAnimation;
	public AnimationClip screamAnimation;
	public AnimationClip flameAnimation;
    public float runAnimationSpeed = 1.0f;
	public float attackAnimationSpeed = 1.0f;
	public float flyAnimationSpeed = 1.0f;
	public GameObject ragdoll = null;	// Ragdoll khandler

	/// <summary>
	/// Check_State also uses 4 fly, 5 fly end, 6 fly start, 7 scream and 8 flame. Start sets 6, so
	/// a new dragon begins by taking off.
	/// </summary>
	public int status = 0; // 0 : idle, 1 : walk, 2 : chase, 3 : attack, -99 : death

    public float walk_speed = 1.0f;
	public float run_speed = 2.0f;
	public float watch_Distance = 30;
	public float attack_range = 45;
	public float attack_Distance = 0.8f;
    private Transform _transform;
    /// <summary>
    /// Shared timer for every ground state. Each state compares it against its own limit and resets
    /// it on a transition. Reaching 180 in Check_State forces death, and during death it counts
    /// toward the 80-second destroy fallback.
    /// </summary>
    public float check_time = 0.0f;
    private float idle_time = 3.0f;
    private float walk_time = 5.0f;
    public float attack_time = 8.0f;
	public float flame_time = 10.0f;
    public float attack_damage_point = 2.0f;
    private Vector3 freePosition;
    private Transform target;
    /// <summary>
    /// Also latches a hit phase during flight. It is true while hovering at waypoint 7 and false on
    /// other waypoints. Attack only starts a swing while it is false.
    /// </summary>
    public bool attack_flag = false;
	private Quaternion temp_attack_rotation;
	public bool isControll = false;
	public GameObject attack_hand_effect;
	/// <summary>
	/// Index into WaypointCam.waypoints. Waypoints 6 and 7 are hover points, and reaching 6 and 8
	/// triggers sounds.
	/// </summary>
	public int currentWaypoint = 0;
	/// <summary>
	/// Latch shared by Scream, Flying_Start and Flying_End. It becomes true once the current clip's
	/// time is above 0, so a clip time of 0 seen afterwards means the clip finished rather than not
	/// yet started.
	/// </summary>
	public bool fly_Animation_flag = false;
	public float fly_time = 360;
	/// <summary>
	/// Accumulates every frame in every state. Idle takes off once it reaches fly_time, Flying
	/// aborts through Init_Dragon when it does, and at waypoint 7 it is reset on each meteor spawn.
	/// </summary>
	private float check_fly_time = 0;
	public GameObject particle_FireMeteor;
	private float particle_FireMeteor_time = 0.1f;

	public _ExtraShaders_Dissolve dissolve;
	public GameObject flamethrower;

    private Effect_Sound effect_Sound;
    /// <summary>
    /// Automatic healing: every autoHp_Time seconds below max health, autoHP is added. With the
    /// defaults that is 10 health every 10 seconds, capped at health_Max.
    /// </summary>
    private float autoHP_deltaTime = 0;
    private float autoHp_Time = 10.0f;
    private float autoHP = 10;

    private float damage_max;
    public void Start()
	{
        // The key table is filled before the first GetInt below, because EncryptedPlayerPrefs
        // reads it as static state.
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


        int data = EncryptedPlayerPrefs.GetInt("DRAGON_HP");
		// A stored value of 0 or less, including a missing entry, keeps the inspector's health_Max
		// and health.
		if( data > 0 ) {
			health_Max = data;
			health = health_Max;
		}
        // Per-hit damage cap is a fixed fraction of max health, so any single hit removes at most
        // 1/500 of it. With health_Max 50000 the cap is 100; with 100 it is 0.2, as Damage keeps
        // the fraction.
        damage_max = health_Max / 500.0f;
		_transform = transform;
		// Dissolve stays off until the Death coroutine enables it after the death animation plus
		// 30 seconds.
		dissolve.enabled = false;
		foreach (Collider t in attack_triggers)
			t.collider.enabled = false;

		Set_Flame(false);
		effect_Sound = (Effect_Sound)this.gameObject.GetComponent("Effect_Sound");
		status = 6;
		GameObject respawnObj = GameObject.Find ("Respawn_Animals");
		// Tells the respawn object not to spawn another dragon while this one lives. Death later
		// sends true.
		if( respawnObj ) respawnObj.SendMessage("Set_Respawn_Animals", false, SendMessageOptions.DontRequireReceiver);
	}


	public void Update()
	{
        // When isControll is false, this instance runs no AI at all, including timers and healing.
        if (!isControll)
            return;
		Check_State();
	}

	public void Check_State(){
		check_time += Time.deltaTime;
		check_fly_time += Time.deltaTime;
		// 180초에 도달하면 사망
		if( check_time >= 180 )
		{
			status = -99;
		}

		if (status == 0) { // idle
            if (check_time >= idle_time)
            {
                status = 1;
                // Random.Range with ints excludes the upper bound, giving 0 to 10. Values 7 to 10
                // pick the scream, so scream is chosen 4 times in 11 and patrol 7 times in 11.
                int ani_rand = Random.Range(0, 11);
                if (ani_rand > 6)
                    status = 7;
                check_time = 0;
                // The patrol goal is a random offset of -10 to 9 units on x and z, since the
                // integer Range excludes 10. The current height is kept.
                freePosition = new Vector3(gameObject.transform.position.x + Random.Range(-10, 10), _transform.position.y, _transform.position.z + Random.Range(-10, 10));
				// Takeoff overrides the patrol or scream choice once enough time has gone by since
				// the last flight.
				if (check_fly_time >= fly_time)
				{
					status = 6;
					check_fly_time = 0;
				}
			}
            else
                Set_Animation(idleAnimation, 1);
		}
        else if (status == 1) { // Patrol
            if (check_time >= walk_time)
            {
                status = 0;
                check_time = 0;
				effect_Sound.Effect_Sound_Stop();
			}
            else
            {
                Set_Animation(walkAnimation, 1);
				RotateTowardsPosition(freePosition, 120);
				rigidbody.MovePosition(transform.position + transform.TransformDirection(Vector3.forward) * walk_speed * Time.deltaTime);					// 전진 코드
            }
		}
        else if (status == 2)

        {   // chase
            Chase_Target();
		}
        else if (status == 3) { // attack
            Attack();
		}
		else if( status == 4 ) { // Fly
			Flying();
		}
		else if( status == 5 ) { // Fly_End
			Flying_End();
		}
		else if( status == 6 ) { // Fly_Start
			Flying_Start();
		}
		else if( status == -99 )
		{ // death
			// Removal waits for the dissolve to be nearly done, or for 80 seconds of check_time in
			// death as a fallback. The early return skips the player check and healing while
			// dying.
			if( (dissolve.m_fTime >= 0.9f) || (check_time >= 80)) {
				GameObject respawnObj = GameObject.Find ("Respawn_Animals");
				if( respawnObj ) respawnObj.SendMessage("Set_Respawn_Animals", true, SendMessageOptions.DontRequireReceiver);
				PhotonNetwork.Destroy(gameObject);
			}
			else {
				return;
			}
		}
		else if( status == 7 ) { // Scream
			Scream();
		}
		else if( status == 8 ) { // Flame
			Flame();
		}

		// Player detection only runs while patrolling or chasing. Idle, attack, scream, flame and
		// flight ignore players.
		if( status == 1 || status == 2)
			Check_Players();

		Set_AutoHP();
	}


	public void Flame(){
		// The flame stays on for flame_time seconds, with trigger 2 active, and then the dragon
		// goes back to patrolling.
		if (check_time >= flame_time )
		{
			Set_Flame(false);
			attack_triggers[2].enabled = false;
			check_time = 0;
			status = 1;
			effect_Sound.Effect_Sound_Stop();
		}
		else {
			Set_Flame(true);
			attack_triggers[2].enabled = true;
			Set_Animation(flameAnimation, 1);
		}
	}

	public void Set_Flame(bool flag){
		flamethrower.SetActive(flag);
	}

	public void Scream(){
		// The trigger and sound fire once, on the first frame the scream clip is actually playing.
		if( fly_Animation_flag == false && animation[screamAnimation.name].time > 0 ) {
			fly_Animation_flag = true;
			attack_triggers[1].enabled = true;
			effect_Sound.Effect_Sound_Play(1, false);
		}

		if( fly_Animation_flag == true ) {
			// Ends when the clip reaches its length or its time has wrapped back to 0. The dragon
			// then goes to flame with its looping sound.
			if( (animation[screamAnimation.name].time >= animation[screamAnimation.name].length) || (animation[screamAnimation.name].time == 0) ) {
				status = 8;
				check_time = 0;
				fly_Animation_flag = false;
				attack_triggers[1].enabled = false;
				effect_Sound.Effect_Sound_Play(5, true);
				return;
			}
		}
		Set_Animation(screamAnimation, 1);
	}



	public void Flying(){
		float smooth = 3;		// 회전 속도
		float flyingSpeed = 30;	// 비행 속도
		float nextPoint = 10;	// 경로 지점 범위
		// Once check_fly_time passes fly_time, the flight is cut short and Init_Dragon puts the
		// dragon back on the ground.
		if( check_fly_time < fly_time)
		{
			if( currentWaypoint == 6 ||  currentWaypoint == 7 ) {
				Set_Animation(fly_IdleAnimation, 1);
				if( currentWaypoint == 7 ) {
					attack_flag = true;
					attack_triggers[1].enabled = true;
					// At waypoint 7 a meteor is spawned over the network 16 units above the dragon
					// each time 0.1 seconds of check_fly_time have passed. Resetting
					// check_fly_time here also keeps the fly_time limit from being reached while
					// hovering.
					if( check_fly_time >= particle_FireMeteor_time  ) {
						PhotonNetwork.InstantiateSceneObject(particle_FireMeteor.name, transform.position + (Vector3.up*16), transform.rotation, 0, null);
						check_fly_time = 0;
					}

				}

				
			}else {
				Set_Animation(flyAnimation, flyAnimationSpeed);
				attack_flag = false;
				attack_triggers[1].enabled = false;
			}

			// While the hover clip plays, speed triples from 30 to 90.
			if( animation.IsPlaying(fly_IdleAnimation.name) )
				flyingSpeed *= 3;

			if( WaypointCam.waypoints.Length > 0 )
			{
				// Arrival is tested in local space: within 10 units of the waypoint counts as
				// reached.
				Vector3 relative = transform.InverseTransformPoint( WaypointCam.waypoints[currentWaypoint].position );
				Vector3 direction = WaypointCam.waypoints[currentWaypoint].position - transform.position;
				Quaternion rotation = Quaternion.LookRotation(direction);
				// Heading blends toward the waypoint at a rate of smooth times deltaTime, and the
				// dragon always flies along its current forward vector. This means it arcs into
				// each waypoint rather than moving straight to it.
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * smooth);
				
				Vector3 fwd = transform.TransformDirection( Vector3.forward );
				
				transform.position = transform.position + (fwd * flyingSpeed * Time.deltaTime);
				if( relative.magnitude < nextPoint ) {
					if( currentWaypoint < WaypointCam.waypoints.Length - 1) {
						currentWaypoint++;
						if( currentWaypoint == 6 )
						{
							effect_Sound.Effect_Sound_Stop();
							effect_Sound.Effect_Sound_Play(3, false);
						}
						else if( currentWaypoint == 8 )
							effect_Sound.Effect_Sound_Play(2, true);
					}else {
						// After the last waypoint the dragon lands (status 5). The path object is
						// turned 30 degrees about y, so the next flight follows a rotated route.
						currentWaypoint = 0;
						status = 5;

						GameObject dragonPath = GameObject.Find("Dragon Waypoint");
						if( dragonPath ) {
							dragonPath.transform.Rotate(0, 30, 0);
						}
						effect_Sound.Effect_Sound_Stop();
					}
				}
			}
			else
			{
				Init_Dragon();
			}
		}else {
			Init_Dragon();
		}
	}

	/// <summary>
	/// Resets all flight state and returns the dragon to idle at a fixed height. It is used when
	/// the flight times out or when no waypoints exist.
	/// </summary>
	public void Init_Dragon(){
		status = 0;
		attack_flag = true;
		attack_triggers[1].enabled = false;
		check_fly_time = 0;
		currentWaypoint = 0;
		check_time = 0;
		fly_Animation_flag = false;
		Vector3 tempVector = transform.position;
		tempVector.y = -1.077452f;
		transform.position = tempVector;
	}

	public void Flying_End(){

		if( fly_Animation_flag == false && animation[fly_EndAnimation.name].time > 0 ) {
			fly_Animation_flag = true;
			effect_Sound.Effect_Sound_Play(4, false);
		}
		
		if( fly_Animation_flag == true ) {
			// Same end test as Scream. Landing leads straight into the flame state with its timer
			// reset.
			if( (animation[fly_EndAnimation.name].time >= animation[fly_EndAnimation.name].length) || (animation[fly_EndAnimation.name].time == 0) ) {
				status = 8;// Flame
				fly_Animation_flag = false;
				check_time = 0;
				effect_Sound.Effect_Sound_Play(5, true);
				return;
			}
		}
		Set_Animation(fly_EndAnimation, 1);
	}

	public void Flying_Start(){


		if( fly_Animation_flag == false && animation[fly_StartAnimation.name].time > 0 ) {
			fly_Animation_flag = true;
			effect_Sound.Effect_Sound_Play(4, false);
		}
		
		if( fly_Animation_flag == true ) {
			// When the takeoff clip ends, flight starts from waypoint 0 with the looping flight
			// sound.
			if( (animation[fly_StartAnimation.name].time >= animation[fly_StartAnimation.name].length) || (animation[fly_StartAnimation.name].time == 0) ) {
				status = 4; // Flying
				fly_Animation_flag = false;
				currentWaypoint = 0;
				effect_Sound.Effect_Sound_Play(2, true);
				return;
			}
		}
		Set_Animation(fly_StartAnimation, 1);
	}


	public void Check_Players()
	{
		// Deteck the enemy, search for the player
		int target_cnt = 0;
		// Keeps the nearest player within watch_Distance. Each extra player in range is compared
		// with the current target through Swap_Target, and null entries are skipped.
		foreach (GameObject player in Player_Info.users_info)
		{
			if (player == null)
			{
				continue;
			}
			else
			{
				Vector3 relative = _transform.position - player.gameObject.transform.position;
				if (watch_Distance >= relative.magnitude)
				{
					if (target_cnt > 0) {
						target = Swap_Target (target.gameObject, player.gameObject);
					} else {
						target = player.gameObject.transform;
					}
					target_cnt++;
				}
			}
		}

        // Change the state to 2, if player is found. It is Chasing
        if (target_cnt > 0)
        {
            status = 2;
            check_time = 0;
        }
	}

	public Transform Swap_Target(GameObject target_0 , GameObject target_1){
		Vector3 t_pos_0 = _transform.position -  target_0.gameObject.transform.position;
		Vector3 t_pos_1 = _transform.position -  target_1.gameObject.transform.position;
		// A tie keeps target_0, so the target already held wins.
		GameObject temp_target = t_pos_0.magnitude <= t_pos_1.magnitude ?target_0:target_1;
		return temp_target.transform;
	}

	public void Chase_Target()
	{
		// A destroyed or missing target drops the dragon back to idle.
		if (target == null)
		{
			status = 0;
			target = null;
		}
		else {
			Set_Animation(runAnimation, runAnimationSpeed);
			float angle = 180;
			Vector3 direction = new Vector3();
			// Turns at most 120 degrees per second toward the target, then moves forward at
			// run_speed, whatever the remaining angle.
			angle = Mathf.Abs(RotateTowardsPosition(target.position, 120));

			direction = this.transform.TransformDirection(Vector3.forward * Mathf.Clamp01((90 - angle) / 90));

			rigidbody.MovePosition(transform.position + transform.TransformDirection(Vector3.forward) * run_speed * Time.deltaTime);					// 전진 코드

			Vector3 relative = _transform.position - target.position;
			// Unless the target is already within attack_Distance, the chase ends in patrol with
			// the target cleared. Check_Players, which runs right after in the same frame, can
			// pick the target up again.
			if (relative.magnitude <= attack_Distance)
			{
				status = 3;
				effect_Sound.Effect_Sound_Stop();
			}
			else
			{
				status = 1;
				target = null;
			}
		}
	}

	public void Attack()
	{
		// Between swings the dragon turns toward the target by the full angle times deltaTime. It
		// shows the walk clip while its rotation still changes from frame to frame, and idle once
		// it has stopped turning.
		if (!animation.IsPlaying(attackAnimation.name)) {
			if (target != null) {
				Vector3 relative = _transform.InverseTransformPoint (target.position);
				float angle = Mathf.Atan2 (relative.x, relative.z) * Mathf.Rad2Deg * Time.deltaTime;
				transform.Rotate (0, angle, 0);
			
				if (temp_attack_rotation != transform.rotation) {
					Set_Animation (walkAnimation, 1);
				} else if (animation.IsPlaying (walkAnimation.name) || !animation.IsPlaying (attackAnimation.name)) {
					Set_Animation (idleAnimation, 1);
				}
			}
		}

        temp_attack_rotation = transform.rotation;
        // A swing starts every attack_time seconds in this state, and only if no swing is already
        // in progress.
        if ( check_time >= attack_time && attack_flag == false)
        {
            attack_hand_effect.SendMessage("Set_MeleeWeaponTrail", true, SendMessageOptions.DontRequireReceiver);
            check_time = 0;
			Set_Animation(attackAnimation, 1);
			attack_flag = true;

			attack_triggers[0].enabled = true;
			effect_Sound.Effect_Sound_Play(0, false);
        }

		if( attack_flag == true ) {
			// The swing counts as finished half a second before the clip ends, or as soon as the
			// clip stops playing. The dragon then returns to idle.
			if( (animation[attackAnimation.name].time >= animation[attackAnimation.name].length - 0.5f) || !animation.IsPlaying(attackAnimation.name) ) {
				Attack_End();
            }
		}
	}

	public void Attack_End(){
		attack_flag = false;
		attack_triggers[0].enabled = false;
		status = 0;
		check_time = 0;
		attack_hand_effect.SendMessage("Set_MeleeWeaponTrail", false, SendMessageOptions.DontRequireReceiver);
	}




    public void  Damage(float _damage)
	{
		// Hits are ignored while dead and during the three flight states, so the dragon cannot be
		// damaged in the air.
		if( status == -99 )
			return;

		if( status == 4 || status == 5 || status == 6 )
			return;

        if (_damage > damage_max)
            _damage = damage_max;

		health -= _damage;
		passive_flag = true;
		Blood();
		// Death is reached only once here, because later calls return on status -99. Health is
		// clamped to 0.
		if (health <= 0)
		{
		
			Debug.Log("Damage health 0 ======================");
			status = -99; // change state to death
			health = 0;
			StartCoroutine(Death());
		}
	}

    public void Blood()
	{
		if (BloodEffect)
		{
			Instantiate(BloodEffect, _transform.position + Vector3.up * 1.5f, _transform.rotation);
		}
	}


	public IEnumerator Death()
	{
		Debug.Log("Death======================");
		// Attack triggers are disabled first, so a dying dragon deals no more damage.
		foreach (Collider t in attack_triggers)
			t.collider.enabled = false;
		effect_Sound.Effect_Sound_Play(6, false);
		Set_Animation(deathAnimation, 1);
		gameObject.SendMessage("Send_Dragon_Death_Info", SendMessageOptions.DontRequireReceiver);
		GameObject popup_information = Instantiate(Resources.Load("Popup_information"), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		
		string message = string.Empty;
		// Chooses the victory popup text from the system language, with English as the fallback.
		if (Application.systemLanguage == SystemLanguage.Korean)         				// 한글
		{
			message = "축하합니다. 드래곤 사냥에 성공하였습니다.";
		}
		else if (Application.systemLanguage == SystemLanguage.English)         				// 영어
		{
			message = "Congratulations. You have succeeded in dragon hunting.";
		}
		else if (Application.systemLanguage == SystemLanguage.French)       				// 프랑스어
		{
			message = "Félicitations. Vous avez réussi à chasser un dragon.";
		}
		else if (Application.systemLanguage == SystemLanguage.Russian)       				// 로서아어(러시아)
		{
			message = "Поздравляем.  Успели охотиться на дракона.";
		}
		else if (Application.systemLanguage == SystemLanguage.Italian)       				// 이탈리아어
		{
			message = "Congratulazioni. Sei riuscito a cacciare il dragone.";
		}
		else if (Application.systemLanguage == SystemLanguage.Spanish)       				// 스페인어
		{
			message = "Felicitaciones. Caza del dragon fue un exito.";
		}
		else if (Application.systemLanguage == SystemLanguage.German)       				// 독일어
		{
			message = "Kongratulation! Sie haben erfolgreich Drache gejagt.";
		}
		else if (Application.systemLanguage == SystemLanguage.Portuguese)       			// 포르투갈어
		{
			message = "Parabéns. Você conquistou a caça do dragão.";
		}
		else if (Application.systemLanguage == SystemLanguage.Turkish)       				// 터키어
		{
			message = "Tebrikler ejderhayı avlamayı başardınız";
		}
		else if (Application.systemLanguage == SystemLanguage.Thai || Application.systemLanguage == SystemLanguage.Chinese)       				// 태국어, 중국어
		{
			message = "恭喜! 你已經成功獵捕到龍囉";
		}
		else
		{
			message = "Congratulations. You have succeeded in dragon hunting.";
		}
		
		popup_information.SendMessage("Set_Label", message, SendMessageOptions.DontRequireReceiver);
		NGUITools.AddChild_NoCreateObject(HUDRoot_Popup.go, popup_information);

		// Dissolve starts 30 seconds after the death clip's length. Check_State then removes the
		// object when the dissolve is nearly complete.
		yield return new WaitForSeconds(animation[deathAnimation.name].length + 30);
		dissolve.enabled = true;

		yield break;
		
	}


    /// <summary>
    /// Returns the full signed yaw to the target, in degrees, but turns by at most rotateSpeed
    /// times deltaTime. For example, at 120 degrees per second and 60 frames per second, a target
    /// 45 degrees to the right gives a turn of 2 degrees and a return value of 45.
    /// </summary>
    public float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)    //rotates to target
    {
        Vector3 relative = this.transform.InverseTransformPoint(targetPos);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
        float maxRotation = rotateSpeed * Time.deltaTime;
        float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
        this.transform.Rotate(0, clampedAngle, 0);

        return angle;
    }

    public float Angle()
    {
        // target must be non-null here, since no check is made.
        Vector3 relative = this.transform.InverseTransformPoint(target.position);
        return Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
    }

    public void Set_Animation(AnimationClip animation_clip, float animation_speed)
    {
        // Speed is set on the clip's state before the cross-fade, so it applies to the fade-in.
        // Calling this every frame with the same clip keeps cross-fading to it.
        animation[animation_clip.name].speed = animation_speed;
        animation.clip = animation_clip;
        this.animation.CrossFade(animation_clip.name);

		// Footstep sound 7 is tied to the clip's name being exactly "walk", not to the
		// walkAnimation field.
		if( animation_clip.name == "walk")
			effect_Sound.Effect_Sound_Play_isPlaying(7, false);
    }

    public void Set_AutoHP()
    {
        // No healing while dead or at full health. In those cases the interval timer does not
        // advance either.
        if (status == -99)
            return;

        if (health >= health_Max)
            return;

        //  자동으로 회복
        autoHP_deltaTime += Time.deltaTime;
        if( autoHP_deltaTime >= autoHp_Time ) {
            autoHP_deltaTime = 0;
            health += autoHP;
            if (health > health_Max)
                health = health_Max;
        }
    }
}
