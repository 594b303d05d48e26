/*
 * Drives the game's combat scripts frame by frame inside the Scene base and checks damage routing,
 * rewards, the dragon boss, carcasses, death and respawn, prey, status and trigger areas.
 * Networked tests first call Join to put the local player in a room. Helpers then build
 * GameObjects with PhotonViews whose IDs follow the owner times 1000 plus a counter. Results are
 * read back from EncryptedPlayerPrefs, the RPCs in PhotonServer.sent, UI labels and the messages
 * Ear components record. Most tests end with NoErrors().
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Damage and rewards, dragon, carcasses, respawn, prey and status.</summary>
public class CombatTests : Scene
{
	/// <summary>Hears messages whose receivers are not in the code.</summary>
	public class Ear : MonoBehaviour
	{
		/// <summary>
		/// Each handler appends the message name and its argument as text, so a test can compare
		/// the whole sequence, including how often a message arrived.
		/// </summary>
		public List<string> heard = new List<string>();
		void Set_GameOver(bool b) { heard.Add("Set_GameOver " + b); }
		void Mission_Accomplished() { heard.Add("Mission_Accomplished"); }
		void Hunt(int type) { heard.Add("Hunt " + type); }
		void _TriggerExit() { heard.Add("_TriggerExit"); }
		void Set_HP(float hp) { heard.Add("Set_HP " + hp); }
		void Move_Scene(string scene) { heard.Add("Move_Scene " + scene); }
		void Send_Damage(GameObject target) { heard.Add("Send_Damage " + target.name); }
	}

	/// <summary>others 0: the master alone; else the next actor.</summary>
	static void Join(int others)
	{
		// With others above zero, room r is put on the server first and then joined, so the local
		// player is not the room's creator. The tests then treat the local player as ID 2 and the
		// other as ID 1.
		if (others > 0) PhotonServer.AddRoom("t", "r", others, 0);
		PhotonNetwork.ConnectUsingSettings("t");
		Frames();
		if (others > 0) PhotonNetwork.JoinRoom("r"); else PhotonNetwork.CreateRoom("r", true, true, 0);
	}

	/// <summary>
	/// Owner 0 is used here for scene-owned animals, whose damage goes to the master client.
	/// </summary>
	static PhotonView View(GameObject go, int owner, int id)
	{
		PhotonView v = go.AddComponent<PhotonView>();
		v.ownerId = owner;
		v.viewID = id;
		return v;
	}

	/// <summary>
	/// Takes alternating key and int value pairs. An odd count throws on kv[i + 1], and a value
	/// that is not an int throws on the cast.
	/// </summary>
	static void Pref(params object[] kv) { for (int i = 0; i < kv.Length; i += 2) EncryptedPlayerPrefs.SetInt((string)kv[i], (int)kv[i + 1]); }
	static int Int(string key) { return EncryptedPlayerPrefs.GetInt(key); }
	static float Flt(string key) { return EncryptedPlayerPrefs.GetFloat(key); }
	/// <summary>
	/// Counts every Transform with that name, so it counts live objects by name, such as clones
	/// named "X(Clone)".
	/// </summary>
	static int Count(string name) { return Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == name); }
	static Collider Col(string name, string tag = null, GameObject parent = null) { return Obj(name, tag, parent).AddComponent<Collider>(); }
	static Ear Cam() { return MainCamera(typeof(Ear)).GetComponent<Ear>(); }

	/// <summary>
	/// Registers the popup prefabs and the Popup Root and HUD roots that reward messages and point
	/// popups are put under.
	/// </summary>
	static void Popups()
	{
		Prefab("Popup_Label_Point", p => { });
		Prefab("Popup_information", p => p.AddComponent<Popup_Infomation>().label = Label(p, "Label"));
		Obj("Popup Root").AddComponent<HUDRoot_Popup>();
		Obj("HUD").AddComponent<HUDRoot>();
	}

	/// <summary>
	/// Creates the tagged Label_Point, Ex Label Point and Grade_Label_Point labels and the Progress
	/// Bar Ex slider that the reward code looks up by tag.
	/// </summary>
	static RPC_Damage Hunter(int owner)
	{
		GameObject w = Obj("Wolf", "Player");
		View(w, owner, owner * 1000 + 1);
		w.AddComponent<ChatParticipant>().hudText_Grade = Label(w, "Head");
		foreach (string tag in new[] { "Label_Point", "Ex Label Point", "Grade_Label_Point" }) Obj(tag, tag).AddComponent<UILabel>();
		Obj("Bar", "Progress Bar Ex").AddComponent<UISlider>();
		return w.AddComponent<RPC_Damage>();
	}

	// ---- Damage and rewards ----

	[Fact]
	public void Last_hit_rewards_the_hunter_with_points_exp_a_kill_and_a_level_and_eating_levels_from_the_stored_grade()
	{
		Join(0);
		Popups();
		RPC_Damage h = Hunter(1);
		h.damage = 30;
		GameObject deer = Obj("Deer", "WeakAnimal");
		View(deer, 0, 5);
		Characters_Status s = deer.AddComponent<Characters_Status>();
		s.BloodEffect = Obj("Blood");
		RPC_Damage d = deer.AddComponent<RPC_Damage>();
		d.exp = 130;
		d.point = 7;
		Frames();
		// The deer's hp is asserted as 70, that is 100 minus the hunter's damage of 30.
		h.SendMessage("Send_Damage", deer);
		Assert.Equal(70, s.hp);
		// Last_Damage pays the hunter: the point value 7 as is, 10 exp toward the 324 needed at
		// grade 1, one kill, and Lv01 over the wolf's head. One point popup is cloned under the
		// HUD.
		deer.SendMessage("Last_Damage");
		Assert.Equal((7f, 10f, 1, 1), (Flt("PLAYER_POINT"), Flt("PLAYER_EX"), Int("PLAYER_GRADE"), Int("PLAYER_KILL")));
		Assert.Equal(new[] { "7", "EX: 10 / 324", "1" }, new[] { "Label_Point", "Ex Label Point", "Grade_Label_Point" }.Select(t => GameObject.FindWithTag(t).GetComponent<UILabel>().text));
		Assert.Equal(10f / 324, GameObject.FindWithTag("Progress Bar Ex").GetComponent<UISlider>().value, 5);
		Assert.Equal("Lv01", h.GetComponent<ChatParticipant>().hudText_Grade.text);
		Assert.Equal("Popup_Label_Point(Clone)", HUDRoot.go.transform.GetChild(0).name);
		// The deer's own component never loaded a grade: it must level against the stored one (324).
		EncryptedPlayerPrefs.SetFloat("PLAYER_EX", 100);
		// Eating gives a third of exp 130, which is 43 after truncation, so 100 + 43 = 143 stays
		// below 324 and the grade stays 1.
		deer.SendMessage("Eat_Exp_Point");
		Assert.Equal((143f, 1), (Flt("PLAYER_EX"), Int("PLAYER_GRADE")));
		NoErrors();
	}

	[Fact]
	public void Damage_goes_to_the_owner_or_the_master_and_names_no_hunter_for_an_animal()
	{
		Join(1);
		GameObject me = Obj("Wolf", "Player"), other = Obj("Other"), deer = Obj("Deer");
		View(me, 2, 2001);
		View(other, 1, 1001);
		View(deer, 0, 5);
		me.AddComponent<RPC_Damage>();
		Frames();
		// The target is owned by player 1, so Net_Damage goes to that player alone. It carries the
		// sender, the attacker's view 2001 and damage 1, the value sent when damage is left unset.
		me.SendMessage("Send_Damage", other);
		me.layer = LayerMask.NameToLayer("Animal");
		// On the Animal layer the sender counts as an animal, so the hunter argument is null. The
		// hit lands on the deer's child Leg yet names the deer's view 5, and a scene-owned target
		// goes to the master client.
		me.SendMessage("Send_Damage", Obj("Leg", null, deer));
		SentRpc a = PhotonServer.sent[0], b = PhotonServer.sent[1];
		Assert.Equal(("Net_Damage", 1001, 1), (a.method, a.viewID, ((PhotonPlayer)a.target).ID));
		Assert.Equal(new object[] { PhotonNetwork.player, 2001, 1f }, a.args);
		Assert.Equal(("Net_Damage", 5, (object)PhotonTargets.MasterClient), (b.method, b.viewID, b.target));
		Assert.Equal(new object[] { null, 2001, 1f }, b.args);
		NoErrors();
	}

	[Theory]
	[InlineData("Dragon High(Clone)", "DRAGON")]
	[InlineData("Wild Wolf Guardian(Clone)", "WILD_GUARDIAN")]
	[InlineData("Mountain Wolf Guardian(Clone)", "MOUNTAIN_GUARDIAN")]
	[InlineData("Snow Guardian(Clone)", "SNOW_GUARDIAN")]
	[InlineData("Deer(Clone)", "DEER")]
	public void Boss_reward_is_stored_value_times_multiplier_and_eating_gives_a_third_and_a_fifth(string name, string key)
	{
		Join(1);
		Pref(key + "_EXP", 500, key + "_POINT", 40, "EXP_MULTIPLY", 2, "POINT_MULTIPLY", 3);
		GameObject boss = Obj(name);
		View(boss, 1, 1005);
		boss.AddComponent<RPC_Damage>();
		Frames();
		// EXP 500 × 2 = 1000 and POINT 40 × 3 = 120, so eating sends 1000 / 3 → 333 and 120 / 5 =
		// 24 to the boss's owner, player 1. The Deer row expects zeros despite its stored values.
		boss.SendMessage("Eat_Exp_Point");
		SentRpc s = PhotonServer.sent.Single();
		Assert.Equal(("Net_Last_Damage_Hunter", 1), (s.method, ((PhotonPlayer)s.target).ID));
		Assert.Equal(key == "DEER" ? new object[] { 0f, 0f, "Eatting" } : new object[] { 333f, 24f, "Eatting" }, s.args);
	}

	[Fact]
	public void Levels_stop_at_grade_75_and_every_tenth_player_kill_is_announced_to_all()
	{
		Join(1);
		Popups();
		EncryptedPlayerPrefs.SetFloat("PLAYER_EX", 12000000);
		Pref("PLAYER_GRADE", 74, "WOLF_BLOOD", 1);
		EncryptedPlayerPrefs.SetString("USER_ID", "Ann");
		RPC_Damage h = Hunter(2);
		// Grade 74 with 12000000 exp levels once, spending 5152518 and leaving 6847482. It then
		// stops at 75 although exp remains.
		Frames();
		Assert.Equal((75, 12000000f - 5152518), (Int("PLAYER_GRADE"), Flt("PLAYER_EX")));
		for (int i = 0; i < 10; i++)
		{
			Assert.Empty(PhotonServer.sent);
			// Each reported player kill counts toward PLAYER_ASSIST_1. Nothing is sent for the
			// first nine; the tenth sends one Net_Show_Hunter to all, naming USER_ID and, with
			// WOLF_BLOOD 1, the [SNOW WOLF] tag.
			h.GetComponent<PhotonView>().RPC("Net_Last_Damage_Hunter", PhotonNetwork.player, 0f, 1f, "Player");
		}
		SentRpc s = PhotonServer.sent.Single();
		string notice = "[005E20]★[-][197B30]★[-][39B54A]★[-][00FF00] [SNOW WOLF][-][FFFFFF] Ann[-] [FFFF00]Good Hunter![-] [39B54A]★[-][197B30]★[-][005E20]★[-]";
		Assert.Equal(("Net_Show_Hunter", (object)PhotonTargets.All, notice), (s.method, s.target, s.args[0]));
		Assert.Equal(notice, HUDRoot_Popup.go.GetComponentInChildren<Popup_Infomation>().label.text);
		Assert.Equal((10, 75), (Int("PLAYER_ASSIST_1"), Int("PLAYER_GRADE")));
		NoErrors();
	}

	// ---- Dragon boss ----

	static Attack_Animals_Dragon Dragon(int hp)
	{
		// Both are static and are emptied here. With no waypoints the dragon reaches status 0; the
		// flying test adds a path and gets status 4 instead.
		WaypointCam.waypoints = new Transform[0];
		Player_Info.users_info.Clear();
		GameObject r = Obj("Respawn_Animals");
		r.AddComponent<Respawn_Animals>();
		r.AddComponent<Respawn_Animals_OnOff>();
		GameObject g = Obj("Dragon High(Clone)", "Fantasy_AttackAnimal");
		View(g, 0, 9);
		Animation an = g.AddComponent<Animation>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<Effect_Sound>().audio_clip = Enumerable.Range(0, 8).Select(i => new AudioClip { name = "s" + i }).ToArray();
		g.AddComponent<RPC_Damage>();
		Attack_Animals_Dragon d = g.AddComponent<Attack_Animals_Dragon>();
		// Every AnimationClip field of the dragon gets a 0.5 s clip named after the field,
		// registered in Animation so the dragon can play it by name.
		foreach (var f in typeof(Attack_Animals_Dragon).GetFields().Where(f => f.FieldType == typeof(AnimationClip)))
		{
			AnimationClip c = Clip(f.Name, 0.5f);
			an.AddClip(c, c.name);
			f.SetValue(d, c);
		}
		d.health = d.health_Max = hp;
		d.dissolve = g.AddComponent<_ExtraShaders_Dissolve>();
		d.flamethrower = Obj("Flame", null, g);
		d.attack_hand_effect = Obj("Hand", null, g);
		// The bite, scream and fire triggers are child colliders of the dragon.
		d.attack_triggers = new[] { "Bite", "Scream", "Fire" }.Select(n => Col(n, null, g)).ToArray();
		d.isControll = true;
		return d;
	}

	static Behaviour Respawner() { return GameObject.Find("Respawn_Animals").GetComponent<Respawn_Animals>(); }

	[Fact]
	public void Dragon_killed_rewards_in_the_system_language_dissolves_and_resumes_respawning()
	{
		Join(0);
		Popups();
		Application.systemLanguage = SystemLanguage.French;
		Pref("DRAGON_POINT", 300);
		Obj("Wolf", "Player").AddComponent<RPC_Damage>();
		Attack_Animals_Dragon d = Dragon(1000);
		Frames(40);
		Assert.Equal(0, d.status);
		Assert.False(Respawner().enabled);
		// Each hit is capped at health_Max / 500 = 2, so 499 hits of 50 leave 1000 − 998 = 2, and
		// the 500th hit kills with status −99.
		for (int i = 0; i < 499; i++) d.SendMessage("Damage", 50);
		Assert.Equal(2, d.health);
		d.SendMessage("Damage", 50);
		Assert.Equal(-99, d.status);
		// DRAGON_POINT 300 arrives unchanged as PLAYER_POINT, and the popup text follows the
		// French system language.
		Assert.Equal(300, Flt("PLAYER_POINT"));
		Assert.Equal("Félicitations. Vous avez réussi à chasser un dragon.", HUDRoot_Popup.go.GetComponentInChildren<Popup_Infomation>().label.text);
		// The body is still undissolved 1520 frames after death, starts dissolving within 10 more
		// and is gone within 50. After that, respawning is on again.
		Frames(1520);
		Assert.True(d && !d.dissolve.enabled);
		Frames(10);
		Assert.True(d.dissolve.enabled);
		Frames(50);
		Assert.True(d == null);
		Assert.True(Respawner().enabled);
		NoErrors();
	}

	[Fact]
	public void Dragon_ignores_hits_in_take_off_caps_hits_at_a_500th_and_heals_10_every_10_s()
	{
		Join(0);
		Attack_Animals_Dragon d = Dragon(5000);
		Frames();
		// One frame in, the dragon is still taking off and ignores the hit. After 40 more frames,
		// each of three hits takes 5000 / 500 = 10.
		d.SendMessage("Damage", 50);
		Assert.Equal(5000, d.health);
		Frames(40);
		for (int i = 0; i < 3; i++) d.SendMessage("Damage", 50);
		Assert.Equal(4970, d.health);
		// Counting the first frame, 536 frames bring no heal and 546 bring +10, which brackets the
		// 10 s in the name.
		Frames(495);
		Assert.Equal(4970, d.health);
		Frames(10);
		Assert.Equal(4980, d.health);
		NoErrors();
	}

	[Fact]
	public void Dragon_with_the_default_100_hp_takes_a_500th_of_it_a_hit()
	{
		Join(0);
		Attack_Animals_Dragon d = Dragon(100);
		Frames(40);
		// The hit of 50 is capped at 100 / 500 = 0.2, leaving 99.8.
		d.SendMessage("Damage", 50f);
		Assert.Equal(99.8f, d.health, 4);
	}

	[Fact]
	public void Dragon_flying_takes_no_damage_and_after_180_s_leaves_without_the_reward()
	{
		Join(0);
		Attack_Animals_Dragon d = Dragon(1000);
		GameObject path = Obj("Dragon Waypoint");
		// A single far waypoint gives the dragon a path, so it reaches status 4 and flies,
		// ignoring damage.
		Obj("Far", null, path).transform.position = new Vector3(0, 0, 100000);
		path.AddComponent<WaypointCam>();
		Frames(40);
		Assert.Equal(4, d.status);
		d.SendMessage("Damage", 50);
		Assert.Equal(1000, d.health);
		// It is still there after 8990 frames and gone by 9090, near 180 s, with respawning back
		// on and no PLAYER_POINT paid.
		Frames(8950);
		Assert.True(d);
		Frames(100);
		Assert.True(d == null);
		Assert.True(Respawner().enabled);
		Assert.Equal(0, Flt("PLAYER_POINT"));
		NoErrors();
	}

	// ---- Carcasses ----

	static Ragdoll_Animals Carcass(int owner, int id)
	{
		GameObject c = Obj("Carcass");
		View(c, owner, id);
		c.AddComponent<Rigidbody>();
		GameObject neck = Obj("Neck", null, c);
		neck.AddComponent<Rigidbody>();
		neck.AddComponent<CatchPoint>();
		Ragdoll_Animals r = c.AddComponent<Ragdoll_Animals>();
		r.dissolve = new[] { c.AddComponent<_ExtraShaders_Dissolve>() };
		return r;
	}

	[Fact]
	public void Carcass_eaten_up_dissolves_and_is_removed_and_an_uneaten_one_times_out()
	{
		Join(0);
		Ragdoll_Animals a = Carcass(1, 1001), b = Carcass(1, 1002);
		Frames(100);
		a.SendMessage("Set_Eat", 10f);
		// Set_Eat 10 leaves eat at 20 and resets check_time to 0. The next 25 finishes the
		// carcass: its CatchPoint moves to Ragdoll_No_Eat, it starts dissolving, and it is gone 50
		// frames later.
		Assert.Equal((20f, 0f), (a.eat, a.check_time));
		a.SendMessage("Set_Eat", 25f);
		Assert.Equal("Ragdoll_No_Eat", LayerMask.LayerToName(a.GetComponentInChildren<CatchPoint>().gameObject.layer));
		Assert.True(a.dissolve[0].enabled);
		Frames(50);
		Assert.True(a == null);
		Frames(1300);
		// The uneaten carcass is still undissolved 1450 frames in and gone by 1570.
		Assert.True(b && !b.dissolve[0].enabled);
		Frames(120);
		Assert.True(b == null);
		NoErrors();
	}

	[Fact]
	public void Carcass_stream_keeps_the_remote_copy_in_step_and_hangs_it_from_the_hunter()
	{
		Join(1);
		Ragdoll_Animals own = Carcass(2, 2001), copy = Carcass(1, 1001);
		GameObject wolf = Obj("Wolf");
		View(wolf, 1, 1002);
		HingeJoint jaw = Obj("Jaw", null, wolf).AddComponent<HingeJoint>();
		Frames(50);
		own.transform.position = new Vector3(1, 2, 3);
		own.SendMessage("Set_Eat", 10f);
		own.SendMessage("Set_Hunter", wolf);
		Frames(50);
		Assert.Equal(0, own.check_time);
		own.SendMessage("Start_Destroy");
		// The local carcass (owner 2) writes its state into the stream and the copy reads it back.
		// The copy takes the position, eat 20, the wolf as hunter with its CatchPoint rigidbody
		// hung on the wolf's HingeJoint, and the started dissolve.
		PhotonStream w = new PhotonStream(true, null);
		own.OnPhotonSerializeView(w, null);
		copy.OnPhotonSerializeView(new PhotonStream(false, w.ToArray()), null);
		Assert.Equal((new Vector3(1, 2, 3), 20f), (copy.transform.position, copy.eat));
		Assert.Same(wolf, copy.hunter);
		Assert.Same(copy.GetComponentInChildren<CatchPoint>().rigidbody, jaw.connectedBody);
		Assert.True(copy.dissolve[0].enabled);
		// Send_Eat on a copy owned by player 1 sends Net_Set_Eat with the amount to that owner
		// only.
		copy.SendMessage("Send_Eat", 5f);
		SentRpc s = PhotonServer.sent.Single();
		Assert.Equal(("Net_Set_Eat", 1001, 1, 5f), (s.method, s.viewID, ((PhotonPlayer)s.target).ID, s.args[0]));
		NoErrors();
	}

	static Ragdoll_Humans Body()
	{
		GameObject b = Obj("Body");
		Ragdoll_Humans r = b.AddComponent<Ragdoll_Humans>();
		r.dissolve = new[] { b.AddComponent<_ExtraShaders_Dissolve>() };
		return r;
	}

	[Fact]
	public void Human_body_times_out_unless_held_and_heals_the_player_who_eats_it()
	{
		GameObject p = Obj("Wolf", "Player");
		Ear ear = p.AddComponent<Ear>();
		Ragdoll_Humans held = Body(), left = Body();
		p.AddComponent<ThirdPersonController>().catch_animal = held.gameObject;
		// After 1510 frames the loose body dissolves while the one held as catch_animal does not.
		// Start_Destroy on the held one then sends Set_HP 10 to the player.
		Frames(1510);
		Assert.True(left.dissolve[0].enabled);
		Assert.False(held.dissolve[0].enabled);
		held.SendMessage("Start_Destroy");
		Assert.Equal(new[] { "Set_HP 10" }, ear.heard);
		Frames(50);
		Assert.True(held == null && left == null);
		NoErrors();
	}

	[Fact]
	public void Fish_splashes_at_water_height_only_on_water()
	{
		GameObject f = Obj("Fish");
		f.transform.position = new Vector3(1, 5, 2);
		f.AddComponent<Ragdoll_Fish>().particle = Obj("Splash");
		Frames();
		// Only WaterBlue splashes: one Splash clone at y 0.8 with the fish's x and z, while Rock
		// does nothing. The Ragdoll layer is also set to ignore the Default layer.
		f.SendMessage("OnTriggerEnter", Col("Rock"));
		f.SendMessage("OnTriggerEnter", Col("WaterBlue"));
		Assert.Equal(new Vector3(1, 0.8f, 2), GameObject.Find("Splash(Clone)").transform.position);
		Assert.Equal(1, Count("Splash(Clone)"));
		Assert.True(Physics.GetIgnoreLayerCollision(0, LayerMask.NameToLayer("Ragdoll")));
		NoErrors();
	}

	// ---- Death and respawn ----

	static GameObject Ragdoll(int owner, int id)
	{
		GameObject r = Obj("Rag");
		View(r, owner, id);
		Obj("Skin", null, r).AddComponent<_ExtraShaders_Dissolve>();
		r.AddComponent<Ragdoll_Network>();
		return r;
	}

	[Fact]
	public void Own_ragdoll_counts_down_dissolves_and_respawns_the_chosen_animal()
	{
		Join(0);
		Pref("DEATH_COUNT", 1);
		EncryptedPlayerPrefs.SetString("PLAYER_ANIMAL", "Snow Wolf");
		Prefab("Snow Wolf", p => p.AddComponent<PhotonView>());
		UILabel count = Label(Obj("UI"), "Label Count");
		GameObject points = Obj("Points");
		Obj("Point", null, points).transform.position = new Vector3(5, 0, 5);
		Master_Join m = Obj("Master_Join").AddComponent<Master_Join>();
		m.enabled = false;
		m.respawn_positions = new[] { points };
		GrayscaleEffect gray = MainCamera(typeof(GrayscaleEffect)).GetComponent<GrayscaleEffect>();
		GameObject r = Ragdoll(1, 1001);
		Frames();
		// DEATH_COUNT 1 gives an 8 s countdown, and the own ragdoll is tagged Player. The label is
		// still on at 399 frames and off by 402.
		Assert.Equal(("Respawn: 8", "Player"), (count.text, r.tag));
		Frames(398);
		Assert.True(count.enabled);
		Frames(3);
		Assert.False(count.enabled);
		Frames(50);
		// 50 frames later the ragdoll is gone, the chosen Snow Wolf stands at the single respawn
		// point, and grayscale is off.
		Assert.True(r == null);
		Assert.Equal(new Vector3(5, 0, 5), GameObject.Find("Snow Wolf(Clone)").transform.position);
		Assert.False(gray.enabled);
		NoErrors();
	}

	[Fact]
	public void Respawn_countdown_is_at_most_60_s_and_a_remote_ragdoll_only_renames()
	{
		Join(1);
		Pref("DEATH_COUNT", 12);
		UILabel count = Label(Obj("UI"), "Label Count");
		Ragdoll(2, 2001);
		GameObject other = Ragdoll(1, 1001);
		Frames();
		// DEATH_COUNT 12 is capped at 60 s. Player 1's ragdoll is only renamed Rag_Remote and
		// untagged.
		Assert.Equal("Respawn: 60", count.text);
		Assert.Equal(("Rag_Remote", "Untagged"), (other.name, other.tag));
		// The label is on at 2991 frames and off by 3011, bracketing 60 s.
		Frames(2990);
		Assert.True(count.enabled);
		Frames(20);
		Assert.False(count.enabled);
		NoErrors();
	}

	// ---- Prey and status ----

	[Fact]
	public void Eagle_dies_once_reports_the_hunt_and_leaves_a_ragdoll()
	{
		Ear player = Obj("Wolf", "Player").AddComponent<Ear>(), info = Obj("Info").AddComponent<Ear>();
		Eagle e = Obj("Eagle").AddComponent<Eagle>();
		e.type = 3;
		e.ragdoll = Obj("Feathers");
		Frames();
		// Two hits still give one Hunt 3 to Info, one _TriggerExit to the player and one Feathers
		// clone, and the eagle is gone a frame later.
		e.SendMessage("Damage", 1);
		e.SendMessage("Damage", 5);
		Frames();
		Assert.True(e == null);
		Assert.Equal(new[] { "Hunt 3" }, info.heard);
		Assert.Equal(new[] { "_TriggerExit" }, player.heard);
		Assert.Equal(1, Count("Feathers(Clone)"));
		NoErrors();
	}

	[Fact]
	public void Status_bleeds_on_each_hit_and_ends_the_game_at_zero()
	{
		Ear cam = Cam();
		Characters_Status s = Obj("Boar").AddComponent<Characters_Status>();
		s.BloodEffect = Obj("Blood");
		// The first 60 only bleeds. The second brings hp to 0, not below, and sends Set_GameOver
		// True to the camera; each hit clones Blood.
		s.SendMessage("Damage", 60f);
		Assert.Empty(cam.heard);
		s.SendMessage("Damage", 60f);
		Assert.Equal(0, s.hp);
		Assert.Equal(new[] { "Set_GameOver True" }, cam.heard);
		Assert.Equal(2, Count("Blood(Clone)"));
		NoErrors();
	}

	[Fact]
	public void Frost_wave_hurts_other_lineages_and_vanishes_on_scenery_or_after_100_units()
	{
		Ear caster = Obj("Caster").AddComponent<Ear>();
		GameObject w = Obj("Wave"), w2 = Obj("Wave2");
		w.AddComponent<Rigidbody>();
		w.AddComponent<FrostWave>();
		w2.AddComponent<FrostWave>();
		w.SendMessage("Set_Parent", caster.gameObject);
		Frames();
		GameObject snow = Obj("Snow", "Player");
		snow.layer = LayerMask.NameToLayer("Player_1");
		// The Leg under the Wild player makes the caster set by Set_Parent hear Send_Damage Wild,
		// while the Snow player on layer Player_1 is passed over.
		w.SendMessage("OnTriggerEnter", Col("Leg", null, Obj("Wild", "Player")));
		w.SendMessage("OnTriggerEnter", snow.AddComponent<Collider>());
		Assert.Equal(new[] { "Send_Damage Wild" }, caster.heard);
		w.SendMessage("Fire");
		// Fire gives the wave a speed of 2 along its forward, here (0, 0, 2).
		Assert.Equal(new Vector3(0, 0, 2), w.GetComponent<Rigidbody>().velocity);
		Frames();
		Assert.True(w && w2);
		// w is removed once 100 units from its start at the origin, and w2 on touching an object
		// tagged BG.
		w.transform.position = new Vector3(0, 0, 100);
		w2.SendMessage("OnTriggerEnter", Col("Tree", "BG"));
		Frames();
		Assert.True(w == null && w2 == null);
		NoErrors();
	}

	[Fact]
	public void Safe_area_sends_back_only_the_own_player_of_another_lineage()
	{
		Join(0);
		SnowWolf_SafeArea area = Obj("Safe").AddComponent<SnowWolf_SafeArea>();
		area.init_transform = Obj("Back").transform;
		area.init_transform.position = new Vector3(9, 0, 9);
		GameObject[] ps = { Obj("Me", "Player"), Obj("Snow", "Player"), Obj("Remote", "Player") };
		View(ps[0], 1, 1001);
		View(ps[1], 1, 1002);
		View(ps[2], 5, 5001);
		ps[1].layer = LayerMask.NameToLayer("Player_1");
		// Only Me is sent to (9, 0, 9): it is owned by local player 1 and is on the default layer.
		// Snow is owned locally but is on Player_1, and Remote belongs to player 5.
		foreach (GameObject p in ps) area.SendMessage("OnTriggerEnter", p.AddComponent<Collider>());
		Assert.Equal(new[] { new Vector3(9, 0, 9), Vector3.zero, Vector3.zero }, ps.Select(p => p.transform.position));
		NoErrors();
	}

	[Theory]
	[InlineData(0, 1, 0)]
	[InlineData(1, 0, 1)]
	[InlineData(2, 0, 0)]
	public void Mission_cube_records_by_game_type_and_moves_to_the_snow_scene(int type, int mission, int open)
	{
		Ear cam = Cam();
		PlayerPrefs.SetInt("GAME_TYPE", type);
		GameObject cube = Obj("Cube");
		cube.AddComponent<Cube>();
		// PLAY_MISSION is always 1. GAME_TYPE 0 sets MISSION, 1 sets OPEN_MISSION and 2 sets
		// neither, and the camera hears a Move_Scene ending in Scene Snow.
		cube.SendMessage("OnTriggerExit", Col("Leg", null, Obj("Wolf", "Player")));
		Assert.Equal((1, mission, open), (PlayerPrefs.GetInt("PLAY_MISSION"), PlayerPrefs.GetInt("MISSION"), PlayerPrefs.GetInt("OPEN_MISSION")));
		Assert.Matches("^Move_Scene .* Scene Snow$", cam.heard.Single());
	}

	[Fact]
	public void Finish_accomplishes_with_the_player_near_and_ends_the_game_if_still_far()
	{
		Ear cam = Cam();
		GameObject p = Obj("Wolf", "Player");
		Collider ours = Obj("Ours", "OurWolf").AddComponent<Collider>();
		Finish f = Obj("Finish").AddComponent<Finish>();
		Frames();
		// With the player near at the origin, the first entry accomplishes at once.
		f.SendMessage("OnTriggerEnter", ours);
		p.transform.position = new Vector3(20, 0, 0);
		// Entered while the player is 20 away, the mission waits, and the player's return within
		// 100 frames accomplishes it.
		f.SendMessage("OnTriggerEnter", ours);
		Frames(100);
		p.transform.position = Vector3.zero;
		Frames();
		p.transform.position = new Vector3(20, 0, 0);
		f.SendMessage("OnTriggerEnter", ours);
		// Left far after the third entry, it still has two messages after 495 frames and gains
		// Set_GameOver by 505.
		Frames(495);
		Assert.Equal(2, cam.heard.Count);
		Frames(10);
		Assert.Equal(new[] { "Mission_Accomplished", "Mission_Accomplished", "Set_GameOver True" }, cam.heard);
		NoErrors();
	}

	[Fact]
	public void Particles_start_after_2_s_then_come_every_1_3_s()
	{
		Obj("Emitter").AddComponent<LoadParticle>().particle = Obj("Spark");
		// No spark appears within 100 frames and one by 102. The second comes between 165 and 168
		// frames.
		Frames(100);
		Assert.Equal(0, Count("Spark(Clone)"));
		Frames(2);
		Assert.Equal(1, Count("Spark(Clone)"));
		Frames(63);
		Assert.Equal(1, Count("Spark(Clone)"));
		Frames(3);
		Assert.Equal(2, Count("Spark(Clone)"));
		NoErrors();
	}

	[Fact]
	public void Respawning_stays_off_while_a_fantasy_animal_lives()
	{
		GameObject r = Obj("Respawn_Animals");
		Respawn_Animals a = r.AddComponent<Respawn_Animals>();
		r.AddComponent<Respawn_Animals_OnOff>();
		GameObject dragon = Obj("Dragon", "Fantasy_AttackAnimal");
		Frames();
		// While a Fantasy_AttackAnimal exists, Respawn_Animals stays off 3050 frames later. It
		// comes back on within 3050 frames of that animal's removal.
		r.SendMessage("Set_Respawn_Animals", false);
		Frames(3050);
		Assert.False(a.enabled);
		Object.Destroy(dragon);
		Frames(3050);
		Assert.True(a.enabled);
		NoErrors();
	}
}
