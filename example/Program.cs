/*
 * Main runs one fixed session. It seeds the stored choices, loads the level, builds the scene and
 * registers the prefabs. It then steps 250 frames, checking after each step which milestones the
 * scripts have reached. Build_Scene keeps the Master_Join it creates in a static field, so
 * Milestones can later read its version, label and spawn groups. The said flags let each milestone
 * print at most once.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part and no more. It loads a map level, builds the scene the
/// scripts expect from the game's own classes, registers the prefabs they load, runs frames and
/// prints what the scripts log, with a line of its own ("==") at each milestone.
/// </summary>
public static class Program
{
	static Master_Join master_join;
	/// <summary>
	/// There is one flag for each milestone index, 0 to 7, and Say sets the flag when it prints.
	/// Index 0 is shared by both outcomes of the settings download, so only the first outcome to
	/// hold is printed.
	/// </summary>
	static readonly bool[] said = new bool[8];

	public static int Main()
	{
		// Only this machine is ever asked for the settings.
		if(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_HOST")))
			Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:8765");

		// The player's choices, as the selection screen stores them: the mountain lineage, role 1.
		EncryptedPlayerPrefs.keys = Enumerable.Range(1, 21).Select(i => "KEY_PLACEHOLDER_" + i.ToString("00")).ToArray();
		// The key table has to be set before these writes. Each Set stores a check hash built from
		// the whole table, and a later read under a different table gives the default.
		EncryptedPlayerPrefs.SetInt("WOLF_BLOOD", 0);
		EncryptedPlayerPrefs.SetString("USER_WOLF_LAYER", "Player");
		EncryptedPlayerPrefs.SetInt("WOLF_SELECTE_0", 1);
		EncryptedPlayerPrefs.SetString("USER_ID", "Unnamed");

		Application.LoadLevel("WolfOnline_Map_Mountain");
		Console.WriteLine("== level " + Application.loadedLevelName + " loaded");
		Build_Scene();
		Register_Prefabs();

		// Milestones runs only after a whole step, so a state that starts and ends within one step
		// is never seen.
		for(int frame = 1; frame <= 250; frame++)
		{
			Engine.Step(1);
			Milestones(frame);
		}

		Console.WriteLine("== " + Time.time.ToString("0.00") + " s run, quitting");
		Application.Quit();
		Console.WriteLine("== quit recorded " + Engine.quitCount + ", Photon connected " + PhotonNetwork.connected);
		Console.WriteLine("== errors: " + (Engine.errors.Count == 0 ? "none" : Engine.errors.Count + ""));
		foreach(string error in Engine.errors)
			Console.WriteLine(error);
		// Errors are only listed, and Main returns 0 whether or not any were recorded.
		return 0;
	}

	/// <summary>
	/// The position is a world position. A child's offset from its parent therefore has to be added
	/// by the caller, as the spawn points do.
	/// </summary>
	static GameObject Obj(string name, Vector3 position, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	static void Build_Scene()
	{
		GameObject settings = Obj("Server_Info", Vector3.zero);
		settings.AddComponent<Load_Server_Info>();
		settings.AddComponent<HackCheck>();

		Obj("HUDRoot", Vector3.zero).AddComponent<HUDRoot>();
		Obj("HUDRoot_Popup", Vector3.zero).AddComponent<HUDRoot_Popup>();
		Obj("GameUI", Vector3.zero).AddComponent<GameUI>();
		GameObject joystick = Obj("Joystick", Vector3.zero);
		joystick.tag = "NGUI_JOYSTICK";
		joystick.AddComponent<UIJoystick>();

		// GameUI_OnOff finds "GameUI" when it wakes, so the camera comes after it.
		GameObject cam = Obj("Main Camera", new Vector3(0, 8, -15));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<MoveScene>();
		cam.AddComponent<HudToggle>();
		cam.AddComponent<GameUI_OnOff>();
		cam.AddComponent<GrayscaleEffect>();

		GameObject master = Obj("Master_Join", Vector3.zero);
		// This view has a fixed id, unlike prefab views, which get fresh ids from
		// NetworkInstantiate when cloned.
		master.AddComponent<PhotonView>().viewID = 1;
		master_join = master.AddComponent<Master_Join>();
		master_join.label = Obj("Label", Vector3.zero, master).AddComponent<UILabel>();
		// One group per lineage (mountain, snow, wild); its children are the spawn points.
		master_join.respawn_positions = new GameObject[3];
		// The groups sit at x 0, 100 and 200. Each group's points are at x offsets -6, 0 and 6 and
		// z 5, so group 1 gets (94,0,5), (100,0,5) and (106,0,5). Milestone 3 searches only group
		// 0, which matches the WOLF_BLOOD 0 stored in Main.
		for(int blood = 0; blood < 3; blood++)
		{
			GameObject group = Obj("Respawn_" + blood, new Vector3(blood * 100, 0, 0));
			for(int i = 0; i < 3; i++)
				Obj("Point_" + i, group.transform.position + new Vector3(i * 6 - 6, 0, 5), group);
			master_join.respawn_positions[blood] = group;
		}

		GameObject respawn = Obj("Respawn_Animals", Vector3.zero);
		respawn.AddComponent<Respawn_Animals>();
		respawn.AddComponent<Respawn_Animals_OnOff>();

		// WaypointCam takes the path's children when it wakes, so they come first.
		GameObject path = Obj("Dragon Waypoint", Vector3.zero);
		// WaypointCam.Awake copies these four children, in this order, into its static waypoints,
		// so milestone 7 reports 4.
		Vector3[] points = { new Vector3(0, 20, 70), new Vector3(30, 35, 110), new Vector3(70, 40, 120), new Vector3(100, 30, 90) };
		for(int i = 0; i < points.Length; i++)
			Obj("Waypoint_" + i, points[i], path);
		path.AddComponent<WaypointCam>();

		// This name must match the prefab registered later. Milestones then finds the spawned copy
		// as "Dragon High(Clone)".
		Obj("Dragon Spawn", new Vector3(0, 0, 40)).AddComponent<LoadSceneObject>().load_object_name = "Dragon High";
	}

	/// <summary>Built inactive, so none of their scripts run until they are instantiated.</summary>
	static GameObject Prefab(string path, string tag)
	{
		GameObject go = new GameObject(path);
		go.SetActive(false);
		if(tag != null)
			go.tag = tag;
		return go;
	}

	static AnimationClip[] Clips(Animation animation, params string[] names)
	{
		// Names containing "fly_" get length 1.5 and all others get 1. For the dragon, fly_idle,
		// fly_end and fly_start are 1.5, while fly is 1.
		AnimationClip[] clips = names.Select(n => new AnimationClip { name = n, length = n.Contains("fly_") ? 1.5f : 1 }).ToArray();
		foreach(AnimationClip clip in clips)
			animation.AddClip(clip, clip.name);
		// The first name becomes the default clip. Callers read the returned array by position, so
		// their indexes must follow the order of the names.
		animation.clip = clips[0];
		return clips;
	}

	static AudioClip[] Sounds(int count)
	{
		return Enumerable.Range(0, count).Select(i => new AudioClip { name = "sound_" + i, length = 1 }).ToArray();
	}

	static void Register_Prefabs()
	{
		// The Player tag is what Milestones looks for with FindWithTag once an instance is active.
		GameObject wolf = Prefab("0 wolf 1 Player", "Player");
		wolf.layer = LayerMask.NameToLayer("Player");
		wolf.AddComponent<PhotonView>();
		ThirdPersonController controller = wolf.AddComponent<ThirdPersonController>();
		wolf.AddComponent<ThirdPersonNetwork>();
		wolf.AddComponent<PlayerSound>().audio_clip = Sounds(3);
		wolf.AddComponent<RPC_Damage>();
		AnimationClip[] w = Clips(wolf.AddComponent<Animation>(), "idle", "walk", "run", "attack", "attack_2", "eat", "howl");
		controller.idleAnimation = w[0]; controller.walkAnimation = w[1]; controller.runAnimation = w[2];
		controller.attackAnimation = w[3]; controller.attackAnimation_2 = w[4]; controller.eatAnimation = w[5]; controller.howlAnimation = w[6];
		CharacterHUD hud = wolf.AddComponent<CharacterHUD>();
		hud.character3 = controller;
		// Milestone 4 matches the recorded GUI calls against this texture name.
		hud.Bar_hp = new Texture2D(40, 5) { name = "Bar_hp" };
		hud.Bar_hp_red = new Texture2D(40, 5) { name = "Bar_hp_red" };
		hud.Bar_sp = new Texture2D(40, 3) { name = "Bar_sp" };
		Engine.AddResource(wolf.name, wolf);

		// This tag makes each live clone count in Respawn_Animals.Get_Count_Fantasy_Animals.
		GameObject dragon = Prefab("Dragon High", "Fantasy_AttackAnimal");
		Collider[] triggers = new[] { "Bite", "Scream", "Flame" }.Select(n => Obj(n, Vector3.zero, dragon).AddComponent<Collider>()).ToArray();
		GameObject flamethrower = Obj("Flamethrower", Vector3.zero, dragon);
		GameObject hand = Obj("Hand Effect", Vector3.zero, dragon);
		dragon.AddComponent<PhotonView>();
		dragon.AddComponent<Rigidbody>();
		Attack_Animals_Dragon ai = dragon.AddComponent<Attack_Animals_Dragon>();
		// Set in the prefab: the master's copy runs the dragon.
		ai.isControll = true;
		ai.attack_triggers = triggers;
		ai.flamethrower = flamethrower;
		ai.attack_hand_effect = hand;
		ai.dissolve = dragon.AddComponent<_ExtraShaders_Dissolve>();
		AnimationClip[] d = Clips(dragon.AddComponent<Animation>(), "idle", "walk", "run", "attack", "fly", "fly_idle", "fly_end", "fly_start", "death", "scream", "flame");
		ai.idleAnimation = d[0]; ai.walkAnimation = d[1]; ai.runAnimation = d[2]; ai.attackAnimation = d[3];
		ai.flyAnimation = d[4]; ai.fly_IdleAnimation = d[5]; ai.fly_EndAnimation = d[6]; ai.fly_StartAnimation = d[7];
		ai.deathAnimation = d[8]; ai.screamAnimation = d[9]; ai.flameAnimation = d[10];
		dragon.AddComponent<Effect_Sound>().audio_clip = Sounds(8);
		dragon.AddComponent<RPC_Damage>();
		Engine.AddResource(dragon.name, dragon);

		GameObject info = Prefab("Popup_information", null);
		info.AddComponent<Popup_Infomation>().label = Obj("Label", Vector3.zero, info).AddComponent<UILabel>();
		Engine.AddResource(info.name, info);

		GameObject network = Prefab("Popup_Network", "Popup_Network");
		Obj("Label Content", Vector3.zero, network).AddComponent<UILabel>();
		network.AddComponent<Popup_Network>();
		Engine.AddResource(network.name, network);
	}

	static void Say(int index, bool reached, Func<string> text)
	{
		// The text is a delegate so it is built only when printed. Several texts dereference the
		// room, the wolf or the dragon, which are still null before their milestone holds.
		if(reached && !said[index])
		{
			said[index] = true;
			Console.WriteLine("== " + text());
		}
	}

	static void Milestones(int frame)
	{
		// A stored DRAGON_HP above 0 with a valid check prints the settings. If that has not
		// happened by frame 2, the failure line takes index 0 instead and the settings line never
		// prints.
		Say(0, EncryptedPlayerPrefs.GetInt("DRAGON_HP") > 0, () => "settings stored: DRAGON_HP " + EncryptedPlayerPrefs.GetInt("DRAGON_HP")
			+ ", USER_MAX_COUNT_MOUTAIN " + EncryptedPlayerPrefs.GetInt("USER_MAX_COUNT_MOUTAIN") + ", FIRST_ZONE_GRADE " + EncryptedPlayerPrefs.GetInt("FIRST_ZONE_GRADE"));
		Say(0, frame == 2, () => "settings not stored: the download failed (logged above); the scripts use their defaults");
		Say(1, PhotonNetwork.connected, () => "connected to Photon as version " + master_join.appVersion + ": " + master_join.label.text);
		Say(2, PhotonNetwork.room != null, () => "room created: " + PhotonNetwork.room.name + ", max players " + PhotonNetwork.room.maxPlayers + ", master " + PhotonNetwork.isMasterClient);

		GameObject wolf = GameObject.FindWithTag("Player");
		// A missing GameObject converts to false. First expects the wolf to stand exactly on one
		// of group 0's points.
		Say(3, wolf, () => "wolf spawned: " + wolf.name + " at " + master_join.respawn_positions[0].GetComponentsInChildren<Transform>()
			.First(t => t.position == wolf.transform.position).name + " " + wolf.transform.position + ", view " + wolf.GetComponent<PhotonView>().viewID);
		GuiCall bar = Engine.gui.FirstOrDefault(c => c.kind == "DrawTexture" && c.text == "Bar_hp");
		Say(4, bar != null, () => "HUD bar drawn over the wolf: " + bar);

		// Until the clone exists, milestones 5 to 7 and the position line are all skipped.
		GameObject dragon = GameObject.Find("Dragon High(Clone)");
		if(!dragon)
			return;
		Attack_Animals_Dragon ai = dragon.GetComponent<Attack_Animals_Dragon>();
		Say(5, true, () => "dragon spawned by the master at " + dragon.transform.position + ", scene view " + dragon.GetComponent<PhotonView>().viewID);
		Say(6, ai.status == 6 && dragon.GetComponent<Animation>().IsPlaying("fly_start"), () => "dragon taking off (fly_start), health " + ai.health + "/" + ai.health_Max
			+ ", animal respawning " + GameObject.Find("Respawn_Animals").GetComponent<Respawn_Animals>().enabled);
		Say(7, ai.status == 4, () => "dragon took off, flying to waypoint 0 of " + WaypointCam.waypoints.Length);
		// After milestone 7, the position prints on each multiple of 50 still to come, the last
		// being frame 250.
		if(said[7] && frame % 50 == 0)
			Console.WriteLine("== dragon at waypoint " + ai.currentWaypoint + ", " + dragon.transform.position);
	}
}
