/*
 * Tests the networking and server-data scripts against a simulated Photon server and a local HTTP
 * stub. Covered: the settings download, room-count loading, Master_Join matchmaking and room
 * versions, connection loss and master changes, the quick-connect scripts, and the streaming of
 * wolf, animal and physics objects to remote copies. Served points the web loader, through
 * WWW_HOST, at a TcpListener for three frames. Join and InRoom set up the map and the room. Mine
 * spawns a locally owned object, Remote clones a prefab under another owner, and Sync feeds one
 * OnPhotonSerializeView write into the copy's read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Records the messages sent to its object.</summary>
public class NetSpy : MonoBehaviour
{
	/// <summary>
	/// Filled in arrival order; Got returns it for the assertions.
	/// </summary>
	internal List<string> got = new List<string>();
	void Blood() { got.Add("Blood"); }
	void Set_Camera_Target(Transform t) { got.Add("Target"); }
	void CharacterHUD_SetOnOff(bool on) { got.Add("HUD " + on); }
	void Set_Effect_Wolf_Fire(int level) { got.Add("Fire " + level); }
	void Send_Join_Message(string id) { got.Add("Join " + id); }
}

public class NetworkTests : Scene
{
	/// <summary>
	/// Replace expands each "U_", so "U_SNOW" becomes "USER_MAX_COUNT_SNOW". The settings test
	/// stores i + 1 under the i-th key.
	/// </summary>
	static readonly string[] IntKeys = "U_MOUTAIN U_SNOW U_WILD U_FISH U_FIELD U_LAVA RESPAWN_TIME_PREDATOR RESPAWN_TIME_FANTASY DRAGON_HP DRAGON_EXP DRAGON_POINT EXP_MULTIPLY POINT_MULTIPLY GRADE_MULTIPLY_EXP GRADE_MULTIPLY_POINT FIRST_ZONE_GRADE WILD_WOLF_GUARDIAN_HP WILD_GUARDIAN_EXP WILD_GUARDIAN_POINT U_WILD_GUARDIAN MOUNTAIN_WOLF_GUARDIAN_HP MOUNTAIN_GUARDIAN_EXP MOUNTAIN_GUARDIAN_POINT U_MOUNTAIN_GUARDIAN SNOW_WOLF_GUARDIAN_HP SNOW_GUARDIAN_EXP SNOW_GUARDIAN_POINT U_SNOW_GUARDIAN AUTOHACK_FLAG".Replace("U_", "USER_MAX_COUNT_").Split(' ');

	/// <summary>
	/// Tag("COUNT", 7) gives "&lt;COUNT&gt;7&lt;/COUNT&gt;"; nested calls build the served XML
	/// documents.
	/// </summary>
	static string Tag(string name, object value) { return "<" + name + ">" + value + "</" + name + ">"; }

	// 3 frames while 127.0.0.1 (via WWW_HOST) answers every GET; returns the paths asked.
	static List<string> Served(string status, string body)
	{
		List<string> asked = new List<string>();
		// Port 0 lets the OS pick a free port, which is read back from LocalEndpoint to build
		// WWW_HOST.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		// The old value is kept so the finally block can restore it for later tests.
		string host = System.Environment.GetEnvironmentVariable("WWW_HOST");
		System.Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		Task.Run(() =>
		{
			// Serves one connection at a time until server.Stop makes AcceptTcpClient throw, which
			// ends the task.
			while (true)
				using (TcpClient client = server.AcceptTcpClient())
				{
					StreamReader r = new StreamReader(client.GetStream());
					// The request line reads "GET /path HTTP/1.1", so token 1 is the path. The
					// lock is there because the test thread reads the list afterwards.
					lock (asked) asked.Add(r.ReadLine().Split(' ')[1]);
					// The headers are read up to the blank line before answering, so the reply
					// follows the whole request.
					while (r.ReadLine() != "") { }
					// Content-Length and Connection: close tell the client where the body ends;
					// the using block then closes the socket.
					client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body));
				}
		});
		// Requests are answered only during these three frames, because the listener is stopped
		// right after.
		try { Frames(3); }
		finally
		{
			System.Environment.SetEnvironmentVariable("WWW_HOST", host);
			server.Stop();
		}
		return asked;
	}

	static GameObject PopupRoot(string prefab)
	{
		// Tags each instance with the prefab's name so Under can count them.
		Prefab(prefab, p => p.tag = prefab);
		return Obj("Popups").AddComponent<HUDRoot_Popup>().gameObject;
	}

	/// <summary>
	/// Counts only direct children of root, so a popup opened elsewhere does not count.
	/// </summary>
	static int Under(GameObject root, string tag) { return GameObject.FindGameObjectsWithTag(tag).Count(p => p.transform.parent == root.transform); }

	// The matchmaker, its camera, one spawn point at (5,0,5), prefab "0 wolf 0 Player".
	internal static Master_Join Join(string level = "WolfOnline_Map_Wild")
	{
		Application.LoadLevel(level);
		MainCamera(typeof(GrayscaleEffect));
		Prefab("0 wolf 0 Player", p => Add(p));
		GameObject spawns = Obj("Spawns");
		// Master_Join places the player at the child of a respawn_positions entry, which the
		// matchmaking test checks as (5,0,5).
		Obj("Point", null, spawns).transform.position = new Vector3(5, 0, 5);
		Master_Join join = Obj("Master_Join").AddComponent<Master_Join>();
		join.label = Label(join.gameObject, "Label");
		join.respawn_positions = new[] { spawns };
		return join;
	}

	// Joins room "R" of simulated players 1..others.
	internal static void InRoom(int others, string version = "1.0")
	{
		// The room is registered before connecting. Two frames pass before JoinRoom so the
		// connection is up when the join is asked for.
		PhotonServer.AddRoom(version, "R", others, 20);
		PhotonNetwork.ConnectUsingSettings(version);
		Frames(2);
		PhotonNetwork.JoinRoom("R");
	}

	static void Add(GameObject go, params System.Type[] types)
	{
		// PhotonView is added first, ahead of the given types.
		foreach (System.Type t in types.Prepend(typeof(PhotonView))) go.AddComponent(t);
	}

	static GameObject Mine(string prefab) { return PhotonNetwork.Instantiate(prefab, Vector3.zero, Quaternion.identity, 0); }

	static GameObject Remote(GameObject prefab, int owner)
	{
		PhotonView view = prefab.GetComponent<PhotonView>();
		view.ownerId = owner;
		// Owner 1 gives viewID 1001, which shows up in the copy's name "Wolf(Clone)1001". The
		// prefab itself is changed, so later clones carry these ids too.
		view.viewID = owner * 1000 + 1;
		return (GameObject)Object.Instantiate(prefab);
	}

	// One send: owner writes, remote copy reads.
	static void Sync(GameObject from, GameObject to)
	{
		// The writing stream collects the owner's values; a reading stream built from its bytes
		// replays them in the same order on the copy.
		PhotonStream stream = new PhotonStream(true, null);
		Serialize(from, stream);
		Serialize(to, new PhotonStream(false, stream.ToArray()));
	}

	static void Serialize(GameObject go, PhotonStream stream)
	{
		// Calls OnPhotonSerializeView, public or not, on every behaviour that has one, passing a
		// null message info. Behaviours without it are skipped by the null-conditional.
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			mb.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(mb, new object[] { stream, null });
	}

	// A character; each clip field of its controller gets a clip of that name.
	static GameObject Character(string name, System.Type controller, System.Type network)
	{
		return Prefab(name, go =>
		{
			Add(go, typeof(CharacterController), typeof(NetSpy));
			go.AddComponent<PlayerSound>().audio_clip = new[] { "bark", "eat", "howl" }.Select(n => new AudioClip { name = n }).ToArray();
			Component c = go.AddComponent(controller);
			Animation a = go.AddComponent<Animation>();
			// Each public AnimationClip field gets a clip named after the field, registered under
			// that name, so a state can be played by the field's name. attackAnimation gets 1.2 as
			// Clip's second argument; every other clip gets 1.
			foreach (FieldInfo f in controller.GetFields().Where(f => f.FieldType == typeof(AnimationClip)))
			{
				f.SetValue(c, Clip(f.Name, f.Name == "attackAnimation" ? 1.2f : 1));
				a.AddClip((AnimationClip)f.GetValue(c), f.Name);
			}
			// The controller needs an idleAnimation field, because this lookup relies on it.
			a.clip = a["idleAnimation"].clip;
			// The network script is added last, once the controller and Animation exist.
			go.AddComponent(network);
		});
	}

	static GameObject Wolf() { return Character("Wolf", typeof(ThirdPersonController), typeof(ThirdPersonNetwork)); }

	static GameObject Animal() { return Character("Animal", typeof(ThirdPersonController2), typeof(ThirdPersonNetwork2)); }

	static List<string> Got(GameObject go) { return go.GetComponent<NetSpy>().got; }

	// Server settings

	[Fact]
	public void Settings_are_stored_and_acted_on()
	{
		Application.platform = RuntimePlatform.Android;
		GameObject root = PopupRoot("Popup_Server"), go = Obj("Server_Info");
		go.AddComponent<Load_Server_Info>();
		HackCheck check = go.AddComponent<HackCheck>();
		string[] ints = IntKeys, floats = "HACK_POINT AUTOHACK_TIME AUTOHACK_POINT AUTOHACK_GRADE".Split(' ');
		// HACK_POINT is 20000000 and the other floats are 1, 2 and 3. HACK_START 1 comes with a
		// HACKUSER list whose USER_1 is this device's id.
		string xml = Tag("SERVER_VERSION_ANDROID", "1.1") + string.Concat(ints.Select((k, i) => Tag(k, i + 1))) + string.Concat(floats.Select((k, i) => Tag(k, i == 0 ? 20000000 : i))) + Tag("HACK_START", 1);
		List<string> asked = Served("200 OK", Tag("D", Tag("WOLFONLINE", xml) + Tag("HACKUSER", Tag("USER_0", "x") + Tag("USER_1", SystemInfo.deviceUniqueIdentifier))));
		// Expects a single request, for ServerInfo.xml. Then every int and float is stored, one
		// update popup opens for Android 1.1, HackCheck takes the new HACK_POINT, and the listed
		// device id causes one quit.
		Assert.EndsWith("/ServerInfo.xml", Assert.Single(asked));
		Assert.Equal(Enumerable.Range(1, ints.Length), ints.Select(k => EncryptedPlayerPrefs.GetInt(k)));
		Assert.Equal(new[] { 20000000f, 1, 2, 3 }, floats.Select(k => EncryptedPlayerPrefs.GetFloat(k)));
		Assert.Equal(1, Under(root, "Popup_Server"));
		Assert.Equal(20000000, check.heck_point);
		Assert.Equal(1, Engine.quitCount);
		NoErrors();
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, "1.0", "1.2", 1)]
	[InlineData(RuntimePlatform.Android, "1.0", "1.2", 0)]
	[InlineData(RuntimePlatform.IPhonePlayer, "1.2", "1.0", 0)]
	[InlineData(RuntimePlatform.Android, "0.9", "0.9", 0)]
	public void Update_prompt_only_where_behind(RuntimePlatform platform, string android, string ios, int popups)
	{
		Application.platform = platform;
		GameObject root = PopupRoot("Popup_Server"), go = Obj("Server_Info");
		go.AddComponent<Load_Server_Info>();
		go.AddComponent<HackCheck>().heck_point = 0;
		// Only the running platform's field decides: the same 1.0/1.2 pair prompts on iPhone but
		// not on Android. With HACK_START 0 and no listed device, PASS stays 0 and nothing quits.
		Served("200 OK", Tag("D", Tag("WOLFONLINE", Tag("SERVER_VERSION_ANDROID", android) + Tag("SERVER_VERSION_IOS", ios) + Tag("HACK_START", 0)) + Tag("HACKUSER", Tag("USER_0", "x"))));
		Assert.Equal(popups, Under(root, "Popup_Server"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("PASS"));
		Assert.Equal(0, Engine.quitCount);
		NoErrors();
	}

	[Fact]
	public void Failed_download_logs_and_stores_nothing()
	{
		Obj("Server_Info").AddComponent<Load_Server_Info>();
		TextWriter console = System.Console.Out, log = new StringWriter();
		System.Console.SetOut(log);
		// Console output is captured to read the error line printed on a 404, and restored in
		// finally.
		try { Served("404 Not Found", Tag("D", Tag("WOLFONLINE", Tag("DRAGON_HP", 5)))); }
		finally { System.Console.SetOut(console); }
		Assert.Contains("ERROR: 404", log.ToString());
		// The body arrived, but with a 404 DRAGON_HP stays unset.
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("DRAGON_HP"));
	}

	// Room count

	[Theory, InlineData(1), InlineData(0)]
	public void Room_count_only_with_NETWORK(int network)
	{
		// NETWORK lives in plain PlayerPrefs. With 0 no request is made and ROOM COUNT stays 0;
		// with 1 it becomes 7.
		PlayerPrefs.SetInt("NETWORK", network);
		Obj("Loader").AddComponent<LoadXML>();
		List<string> asked = Served("200 OK", Tag("I", Tag("ROOM", Tag("COUNT", 7))));
		Assert.Equal(network, asked.Count(a => a.EndsWith("/Info/ServerInfo.xml")));
		Assert.Equal(network * 7, PlayerPrefs.GetInt("ROOM COUNT"));
		NoErrors();
	}

	// Matchmaking

	[Fact]
	public void Matchmaking_joins_spawns_and_announces()
	{
		Master_Join join = Join();
		// Index 1 holds the real spawns, matching WOLF_BLOOD 1 below. The child's (2,3,4) scale
		// becomes a uniform scale of 2 on the wolf, which is its x.
		join.respawn_positions = new[] { Obj("Lineage 0"), join.respawn_positions[0] };
		join.respawn_positions[1].transform.GetChild(0).localScale = new Vector3(2, 3, 4);
		Prefab("1 wolf 2 Player", p => Add(p));
		EncryptedPlayerPrefs.SetInt("WOLF_BLOOD", 1);
		EncryptedPlayerPrefs.SetInt("WOLF_SELECTE_1", 2);
		EncryptedPlayerPrefs.SetString("USER_ID", "Alpha");
		// The full room is skipped. Its 2 players plus 3 give the "5 users" label. The prefab "1
		// wolf 2 Player" combines WOLF_BLOOD 1 with WOLF_SELECTE_1 2.
		PhotonServer.AddRoom("1.0", "Full", 2, 2);
		PhotonServer.AddRoom("1.0", "Open", 3, 20);
		GameObject chat = Obj("Chat Input");
		chat.AddComponent<NetSpy>();
		Frames(4);
		Assert.Equal("Game server is online with 5 users playing", join.label.text);
		Assert.Equal("Open", PhotonNetwork.room.name);
		GameObject wolf = GameObject.Find("1 wolf 2 Player(Clone)");
		Assert.Equal(new Vector3(5, 0, 5), wolf.transform.position);
		Assert.Equal(Vector3.one * 2, wolf.transform.localScale);
		Assert.False(Camera.main.GetComponent<GrayscaleEffect>().enabled);
		Assert.Equal(new[] { "Join Alpha" }, Got(chat));
		Assert.Equal("Alpha", PhotonNetwork.playerName);
		NoErrors();
	}

	// One scene after the other: the wolf chosen on the selection screen is the one the map spawns.
	[Fact]
	public void Chosen_wolf_is_the_one_spawned()
	{
		EncryptedPlayerPrefs.SetInt("WOLFONLINE_SELECT_WOLF_FIRST_FLAG", 1);
		MainCamera(typeof(MoveScene));
		WolfOnline_Select_Wolf select = Obj("Select").AddComponent<WolfOnline_Select_Wolf>();
		select.wolf = new[] { Obj("w0"), Obj("w1"), Obj("w2") };
		select.sprite_Blood = Enumerable.Range(0, 6).Select(i => Obj("b" + i)).ToArray();
		select.Sprite_Select_Focus = Enumerable.Range(0, 4).Select(i => Obj("f" + i)).ToArray();
		Frames(1);
		// Wild lineage and role 3 lead to "2 wolf 3 Player" on the map, carried across scenes only
		// through the stored prefs.
		select.Select_Wild_Wolf();
		select.Button_Wolf_Select_3();
		select.Button_Ok();
		Frames(1);
		Assert.Equal("WolfOnline_Map_Wild", Application.loadedLevelName);
		Master_Join join = Join();
		// The same spawn object is listed three times so that index 2, used by the wild lineage,
		// exists.
		join.respawn_positions = new[] { join.respawn_positions[0], join.respawn_positions[0], join.respawn_positions[0] };
		Prefab("2 wolf 3 Player", p => Add(p));
		Frames(3);
		Assert.NotNull(GameObject.Find("2 wolf 3 Player(Clone)"));
		NoErrors();
	}

	[Theory]
	[InlineData("WolfOnline_Map_Lava", "USER_MAX_COUNT_LAVA", 12, 12)]
	[InlineData("WolfOnline_Map_Snow_Guardian", "USER_MAX_COUNT_SNOW_GUARDIAN", 0, 20)]
	[InlineData("WolfOnline_Map_Field", "USER_MAX_COUNT_LAVA", 12, 20)]
	public void New_room_sized_per_map_master_spawns_scene(string level, string key, int stored, int size)
	{
		// Rows: Lava reads USER_MAX_COUNT_LAVA 12. Snow Guardian stores 0 and falls back to 20.
		// Field ignores the Lava key. The master also spawns LoadSceneObject's prefab as a scene
		// view, and spawns CERBERUS only on Lava.
		Join(level);
		EncryptedPlayerPrefs.SetInt(key, stored);
		Obj("Spot").AddComponent<LoadSceneObject>().load_object_name = "Dragon High";
		Prefab("Dragon High", p => Add(p));
		Prefab("CERBERUS", p => Add(p));
		Frames(4);
		Assert.Equal(size, PhotonNetwork.room.maxPlayers);
		Assert.True(GameObject.Find("Dragon High(Clone)").GetComponent<PhotonView>().isSceneView);
		Assert.Equal(level == "WolfOnline_Map_Lava", GameObject.Find("CERBERUS(Clone)") != null);
		NoErrors();
	}

	[Theory]
	[InlineData("WolfOnline_Map_Snow", 5, 10, 0, "1.0_FIRST_ZONE_GRADE")]
	[InlineData("WolfOnline_Map_Fish", 10, 10, 1, "1.0_FIRST_ZONE_GRADE+pass")]
	[InlineData("WolfOnline_Map_Mountain", 11, 10, 0, "1.0")]
	[InlineData("WolfOnline_Map_Lava", 5, 10, 0, "1.0")]
	[InlineData("WolfOnline_Map_Wild", 0, 0, 1, "1.0+pass")]
	public void Version_suffixes(string level, int grade, int zone, int pass, string version)
	{
		// Reaching "Mine" proves the version. Snow with grade 5 ≤ zone 10 adds
		// "_FIRST_ZONE_GRADE". Fish at 10 ≤ 10 with PASS adds that and "+pass". Mountain at 11 and
		// Lava at 5 get no suffix. Wild with PASS gets only "+pass".
		Join(level);
		EncryptedPlayerPrefs.SetInt("PLAYER_GRADE", grade);
		EncryptedPlayerPrefs.SetInt("FIRST_ZONE_GRADE", zone);
		EncryptedPlayerPrefs.SetInt("PASS", pass);
		PhotonServer.AddRoom(version, "Mine", 1, 20);
		Frames(4);
		Assert.Equal("Mine", PhotonNetwork.room.name);
	}

	[Theory, InlineData(0, 1), InlineData(1, 0)]
	public void Lost_connection_opens_one_popup_unless_moving(int moving, int popups)
	{
		Join();
		GameObject root = PopupRoot("Popup_Network");
		Frames(4);
		// With MOVE_SCENE_FLAG 1 the lost connection opens no popup.
		PlayerPrefs.SetInt("MOVE_SCENE_FLAG", moving);
		// Pausing drops the connection, and the reconnect and Disconnect drop it again. Two drops
		// still give a single popup.
		Engine.Pause(true);
		Assert.False(PhotonNetwork.connected);
		PhotonNetwork.ConnectUsingSettings("1.0");
		Frames(2);
		PhotonNetwork.Disconnect();
		Assert.Equal(popups, Under(root, "Popup_Network"));
	}

	[Theory, InlineData(1, true), InlineData(2, false)]
	public void Becoming_master_destroys_the_banner(int others, bool master)
	{
		Join();
		Obj("Admob").AddComponent<Admob>();
		PhotonServer.AddRoom("1.0", "R", others, 20);
		Frames(4);
		BannerView banner = Admob.bannerView;
		// With one other player, player 1 leaving makes this client master, which destroys the
		// banner. With two, this client does not become master and the banner stays.
		PhotonServer.LeavePlayer(1);
		Assert.Equal(master, banner.destroyed);
		NoErrors();
	}

	[Fact]
	public void Ragdoll_replaces_player()
	{
		Master_Join join = Join();
		EncryptedPlayerPrefs.SetString("RAGDOLL_NAME", "Ragdoll");
		Prefab("Ragdoll", p => Add(p));
		Frames(4);
		GameObject wolf = GameObject.Find("0 wolf 0 Player(Clone)");
		wolf.transform.position = new Vector3(1, 2, 3);
		// The prefab named in RAGDOLL_NAME replaces the wolf at the wolf's position, and the
		// grayscale effect turns on.
		join.SendMessage("Network_Create_Ragdoll", wolf);
		Frames(1);
		Assert.True(wolf == null);
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Ragdoll(Clone)").transform.position);
		Assert.True(Camera.main.GetComponent<GrayscaleEffect>().enabled);
		NoErrors();
	}

	// Quick connect

	[Theory, InlineData(0), InlineData(2)]
	public void Quick_connect_spawns_tiger(int others)
	{
		Network.playerWhoIsIt = 0;
		// With no room the script creates one and sets playerWhoIsIt to its own ID. Joining a
		// populated room leaves it at 0. Version "0.1" must match the room offered.
		if (others > 0) PhotonServer.AddRoom("0.1", "R", others, 20);
		Prefab("Tiger Player Network", p => Add(p));
		Obj("Network").AddComponent<Network>();
		Frames(3);
		Assert.Equal(20, PhotonNetwork.room.maxPlayers);
		Assert.Equal(others == 0 ? PhotonNetwork.player.ID : 0, Network.playerWhoIsIt);
		Assert.Equal(new Vector3(250.3316f, 0.7392759f, 99.71061f), GameObject.Find("Tiger Player Network(Clone)").transform.position);
		NoErrors();
	}

	[Theory, InlineData(false), InlineData(true)]
	public void PhotonInit_makes_MyRoom(bool taken)
	{
		// If "MyRoom" is full, the script stays in the lobby with no Cube. Otherwise it creates
		// the room and spawns one.
		if (taken) PhotonServer.AddRoom("1.0", "MyRoom", 1, 1);
		Prefab("Cube", p => Add(p));
		Obj("Init").AddComponent<PhotonInit>();
		Frames(3);
		Assert.Equal(!taken, GameObject.Find("Cube(Clone)") != null);
		Assert.Equal(new[] { taken ? "JoinedLobby" : "Joined" }, Engine.gui.Select(g => g.text));
	}

	// Wolf sync

	[Fact]
	public void Wolf_stream_drives_remote_copy()
	{
		MainCamera(typeof(NetSpy));
		GameObject prefab = Wolf();
		EncryptedPlayerPrefs.SetInt("EFFECT_WOLF_FIRE", 3);
		InRoom(1);
		// The owned wolf is controllable. The copy owned by actor 1 is disabled, loses its
		// CharacterController, gets its viewID added to its name and is tagged EnemyWolf.
		GameObject mine = Mine("Wolf"), copy = Remote(prefab, 1);
		ThirdPersonController c = mine.GetComponent<ThirdPersonController>(), rc = copy.GetComponent<ThirdPersonController>();
		Assert.True(c.enabled && c.isControllable && !rc.enabled && !rc.isControllable);
		// Only the owned wolf targets the camera, turns the HUD on and applies EFFECT_WOLF_FIRE 3.
		Assert.Equal(new[] { "Target", "HUD True" }, Got(Camera.main.gameObject));
		Assert.Equal(new[] { "Fire 3" }, Got(mine));
		Assert.Null(copy.GetComponent<CharacterController>());
		Assert.Equal("Wolf(Clone)1001", copy.name);
		Assert.Equal("EnemyWolf", copy.tag);
		// State, hp, size, position and animation speed travel in one send; body_size 3 arrives as
		// a scale of 2.3.
		c._characterState = CharacterState.Running;
		c.hp = 80;
		c.body_size = 3;
		mine.transform.position = new Vector3(1, 2, 3);
		mine.GetComponent<Animation>()["idleAnimation"].speed = 1.5f;
		Sync(mine, copy);
		Frames(1);
		Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
		Assert.Equal(80, rc.hp);
		Assert.True(copy.GetComponent<Animation>().IsPlaying("runAnimation"));
		Assert.Equal(1.5f, copy.GetComponent<Animation>()["idleAnimation"].speed);
		Assert.Equal(Vector3.one * 2.3f, copy.transform.localScale);
		// An hp drop from 80 to 50 makes the copy send itself Blood.
		c.hp = 50;
		Sync(mine, copy);
		Assert.Equal(new[] { "Fire 3", "Blood" }, Got(copy));
		NoErrors();
	}

	[Fact]
	public void Masters_wolf_drops_banner_fire_1_no_HUD_under_popup()
	{
		MainCamera(typeof(NetSpy));
		Obj("Admob").AddComponent<Admob>();
		Obj("Map", "Popup_Map");
		Wolf();
		// InRoom(0) makes this client master. Its wolf destroys the banner and uses fire level 1
		// with no stored value, and the open Popup_Map keeps the HUD off.
		InRoom(0);
		BannerView banner = Admob.bannerView;
		GameObject mine = Mine("Wolf");
		Assert.True(banner.destroyed);
		Assert.Equal(new[] { "Fire 1" }, Got(mine));
		Assert.Equal(new[] { "Target" }, Got(Camera.main.gameObject));
		NoErrors();
	}

	[Fact]
	public void Remote_wolf_tag_reset_and_blood()
	{
		MainCamera();
		GameObject prefab = Wolf();
		// The prefab's layer matches USER_WOLF_LAYER, so the copy is tagged OurWolf.
		prefab.layer = LayerMask.NameToLayer("Wolf_Snow");
		EncryptedPlayerPrefs.SetString("USER_WOLF_LAYER", "Wolf_Snow");
		InRoom(1);
		GameObject mine = Mine("Wolf"), copy = Remote(prefab, 1);
		Assert.Equal("OurWolf", copy.tag);
		foreach (int x in new[] { 0, 10, -10, 20 })
		{
			// Sends x = 0, 10, a position reset, then 20. One frame later the copy is at x 11, not
			// at 20.
			if (x < 0) mine.SendMessage("Set_Position_Reset", true);
			else mine.transform.position = new Vector3(x, 0, 0);
			Sync(mine, copy);
		}
		Frames(1);
		Assert.Equal(11, copy.transform.position.x, 3);
		// hp 80, 90, 85, 70 gives two Blood messages, one per later drop. The first 80 and the
		// rise to 90 give none.
		foreach (float hp in new[] { 80f, 90, 85, 70 })
		{
			mine.GetComponent<ThirdPersonController>().hp = hp;
			Sync(mine, copy);
		}
		Assert.Equal(2, Got(copy).Count(m => m == "Blood"));
	}

	[Fact]
	public void Remote_wolf_attack_effect_once_per_swing_and_howl_once()
	{
		GameObject prefab = Wolf();
		prefab.GetComponent<ThirdPersonController>().attack_effect = new[] { Prefab("Claw", p => p.tag = "Claw") };
		GameObject copy = Remote(prefab, 1);
		copy.GetComponent<ThirdPersonController>()._characterState = CharacterState.Attack;
		// 25 frames of Attack give one claw and the bark clip; 60 more frames give a second claw.
		Frames(25);
		Assert.Single(GameObject.FindGameObjectsWithTag("Claw"));
		Assert.Equal("bark", copy.GetComponent<AudioSource>().clip.name);
		Frames(60);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Claw").Length);
		copy.GetComponent<ThirdPersonController>()._characterState = CharacterState.howl;
		Frames(1);
		AudioSource src = copy.GetComponent<AudioSource>();
		// howl switches the clip to "howl" without looping.
		Assert.Equal(("howl", false), (src.clip.name, src.loop));
		NoErrors();
	}

	// Animal player sync

	[Fact]
	public void Animal_sync()
	{
		GameObject prefab = Animal(), button = Obj("Button Attack");
		InRoom(1);
		GameObject mine = Mine("Animal"), copy = Remote(prefab, 1);
		ThirdPersonController2 c = mine.GetComponent<ThirdPersonController2>(), rc = copy.GetComponent<ThirdPersonController2>();
		// Without a Terrain-tagged object the owned animal stays uncontrollable for 60 frames. 50
		// frames after one appears, the animal is controllable and "Button Attack" is gone.
		Frames(60);
		Assert.False(c.isControllable);
		Obj("Ground", "Terrain");
		Frames(50);
		Assert.True(c.isControllable && !rc.isControllable && button == null);
		Assert.Equal("Target", copy.tag);
		Assert.Equal("Animal(Clone)1001", copy.name);
		Assert.Null(copy.GetComponent<CharacterController>());
		Assert.True(mine.layer == LayerMask.NameToLayer("Animal") && copy.layer == mine.layer);
		c._characterState = CharacterState.Walking;
		c.hp = 40;
		mine.transform.position = new Vector3(10, 0, 0);
		Sync(mine, copy);
		Frames(1);
		Assert.Equal(40, rc.hp);
		// hp and the walk state arrive at once, but a sent x of 10 is only x 1 on the copy after
		// one frame.
		Assert.Equal(1, copy.transform.position.x, 3);
		Assert.True(copy.GetComponent<Animation>().IsPlaying("walkAnimation"));
		c.hp = 30;
		Sync(mine, copy);
		Assert.Equal(new[] { "Blood" }, Got(copy));
		NoErrors();
	}

	[Fact]
	public void Animals_scene_drops_network_parts()
	{
		// In this level the remote animal loses its network parts after one frame.
		Application.LoadLevel("Life Of Black Tiger Scene Animals");
		GameObject animal = Remote(Animal(), 1);
		Frames(1);
		Assert.Null(animal.GetComponent<PhotonView>());
		Assert.Null(animal.GetComponent<ThirdPersonNetwork2>());
		NoErrors();
	}

	// Remote upkeep

	[Fact]
	public void Remote_upkeep()
	{
		GameObject[] prefabs =
		{
			Prefab("Body", b => Add(b, typeof(CharacterController), typeof(Rigidbody), typeof(Network_Object_Optimization), typeof(Network_Rigidbody_Remote))),
			Prefab("Fx", f => Add(f, typeof(ParticleSystem), typeof(Particle_Destroy))),
			Prefab("Doll", d =>
			{
				Obj("Bone", null, d).AddComponent<Rigidbody>();
				Add(d, typeof(Set_Ragdoll), typeof(Ragdoll_AddForce));
			})
		};
		prefabs[1].GetComponent<ParticleSystem>().duration = 0.5f;
		prefabs[2].GetComponent<Set_Ragdoll>().drag = 3;
		InRoom(0);
		// Remote gives each copy owner 9, so every copy is remote.
		GameObject[] mine = prefabs.Select(p => Mine(p.name)).ToArray(), theirs = prefabs.Select(p => Remote(p, 9)).ToArray();
		Frames(30);
		// The owner keeps its CharacterController and a dynamic Rigidbody. The remote copy loses
		// CharacterController and Network_Object_Optimization, turns kinematic, and reaches the
		// synced x 10 within 40 frames.
		Assert.True(mine[0].GetComponent<CharacterController>() != null && !mine[0].GetComponent<Rigidbody>().isKinematic);
		Assert.True(theirs[0].GetComponent<CharacterController>() == null && theirs[0].GetComponent<Network_Object_Optimization>() == null);
		Assert.True(theirs[0].GetComponent<Rigidbody>().isKinematic);
		mine[0].transform.position = new Vector3(10, 0, 0);
		Sync(mine[0], theirs[0]);
		Frames(40);
		Assert.Equal(new Vector3(10, 0, 0), theirs[0].transform.position);
		// The owned Fx with duration 0.5 is gone after 70 frames; the remote one stays.
		Assert.True(mine[1] == null && theirs[1] != null);
		Rigidbody bone = mine[2].GetComponentInChildren<Rigidbody>(), other = theirs[2].GetComponentInChildren<Rigidbody>();
		Assert.True(bone.drag == 3 && other.drag == 3);
		// Both ragdolls take drag 3 from Set_Ragdoll. Only the owned one is pushed, equally in y
		// and z, with no x.
		Assert.True(bone.velocity.y > 0 && bone.velocity.y == bone.velocity.z && bone.velocity.x == 0);
		Assert.Equal(Vector3.zero, other.velocity);
		NoErrors();
	}

	[Fact]
	public void Master_lists_live_players_each_search_time()
	{
		// users_info is static, so it is reset to keep other tests' objects out.
		Player_Info.users_info = new List<GameObject>();
		Obj("Info").AddComponent<Player_Info>();
		GameObject me = Obj("Me", "Player"), friend = Obj("Friend", "OurWolf"), foe = Obj("Foe", "EnemyWolf");
		// The object on the Ragdoll layer is left out of the list.
		Obj("Dead", "EnemyWolf").layer = LayerMask.NameToLayer("Ragdoll");
		InRoom(1);
		Frames(5);
		Assert.Empty(Player_Info.users_info);
		// While this client is not master nothing is listed. Once player 1 leaves, the list holds
		// the Player, OurWolf and EnemyWolf objects in that order.
		PhotonServer.LeavePlayer(1);
		Frames(2);
		Assert.Equal(new[] { me, friend, foe }, Player_Info.users_info);
		Object.Destroy(foe);
		// 25 frames after the foe is destroyed the list still has three entries; after 30 more it
		// is rebuilt without the foe.
		Frames(25);
		Assert.Equal(3, Player_Info.users_info.Count);
		Frames(30);
		Assert.Equal(new[] { me, friend }, Player_Info.users_info);
		NoErrors();
	}
}
