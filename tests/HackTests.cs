/*
 * Tests the anti-cheat parts: the local HackCheck that grants PASS, the room version that
 * Master_Join picks for out-of-range stats, the HackSearch RPC exchange that asks peers for their
 * stats and kicks out-of-range ones, and the WolfOnline_Auto_Hackcheck crawler that joins a room
 * on its own. Helpers build each component in a fresh scene. Receive plays an RPC into this
 * client, and Sent reads what left it through PhotonServer.sent. Each test feeds inputs through
 * encrypted prefs or RPCs, then checks the stored prefs, the flags and the outgoing RPCs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HackTests : Scene
{
	static HackCheck Check(float serverPoint, int paid)
	{
		// Prefs are written before the component exists, and heck_point is zeroed afterwards. The
		// later assertion on heck_point therefore shows whether the frame before Check_Hack loaded
		// HACK_POINT into it: it stays 0 with 10000000 but becomes 20000000 in the next test.
		EncryptedPlayerPrefs.SetFloat("HACK_POINT", serverPoint);
		EncryptedPlayerPrefs.SetInt("EFFECT_WOLF_FIRE", paid);
		GameObject go = Obj("Hack");
		HackCheck check = go.AddComponent<HackCheck>();
		check.heck_point = 0;
		Frames(1);
		go.SendMessage("Check_Hack");
		return check;
	}

	// In room "R" with player "Cheat" (actor 1).
	static HackSearch Search()
	{
		GameObject go = Obj("HackSearch");
		// Gives HackSearch a PhotonView with a fixed id, through which Receive plays its RPCs.
		go.AddComponent<PhotonView>().viewID = 7;
		HackSearch search = go.AddComponent<HackSearch>();
		NetworkTests.InRoom(1);
		Other.name = "Cheat";
		return search;
	}

	/// <summary>
	/// After InRoom(1) the first entry is the simulated actor that Search renames, and the tests
	/// use it as the RPC target.
	/// </summary>
	static PhotonPlayer Other { get { return PhotonNetwork.playerList[0]; } }

	// An RPC reaching this client.
	static void Receive(HackSearch search, string method, params object[] args)
	{
		// Targeting PhotonNetwork.player makes the RPC run on this client, as if a peer had sent
		// it.
		search.GetComponent<PhotonView>().RPC(method, PhotonNetwork.player, args);
	}

	/// <summary>
	/// Drops the four-character "Net_" prefix, so a Net_Player_Quit to Other reads "Player_Quit "
	/// followed by that player's string form.
	/// </summary>
	static string[] Sent() { return PhotonServer.sent.Select(r => r.method.Substring(4) + " " + r.target).ToArray(); }

	static WolfOnline_Auto_Hackcheck Crawl()
	{
		GameObject go = Obj("Crawl");
		go.AddComponent<PhotonView>();
		WolfOnline_Auto_Hackcheck crawl = go.AddComponent<WolfOnline_Auto_Hackcheck>();
		crawl._HackSearch = go.AddComponent<HackSearch>();
		crawl.label_Network_State = Label(go, "State");
		crawl.label_server = Label(go, "Server");
		// The crawler's only server and app version. The crawl tests register their rooms under
		// "2.0" to match.
		crawl.server = new[] { "eu.example" };
		crawl.appVersion = new[] { "2.0" };
		return crawl;
	}

	// Local hack check

	[Fact]
	public void Hack_check_sets_PASS_at_the_hack_point()
	{
		// With HACK_POINT 10000000 and nothing paid, the check sets hack_flag, leaves heck_point
		// at 0 and stores PASS = 1. A HackTest added afterwards must report the same need_point.
		HackCheck check = Check(10000000, 0);
		Assert.True(check.hack_flag);
		Assert.Equal(0, check.heck_point);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("PASS"));
		HackTest test = check.gameObject.AddComponent<HackTest>();
		Frames(1);
		Assert.Equal(check.need_point, test.need_point);
		NoErrors();
	}

	[Theory, InlineData(20000000f, 0), InlineData(0f, 2)]
	public void No_PASS_under_a_higher_server_point_or_when_paid(float serverPoint, int paid)
	{
		// Rows: a server point of 20000000 ends up in heck_point and grants no PASS.
		// EFFECT_WOLF_FIRE 2 with a zero server point grants none either.
		HackCheck check = Check(serverPoint, paid);
		Assert.False(check.hack_flag);
		Assert.Equal(paid == 2 ? 0 : serverPoint, check.heck_point);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("PASS"));
	}

	[Theory]
	[InlineData("PLAYER_GRADE", 76, true)]
	[InlineData("PLAYER_GRADE", -1, true)]
	[InlineData("PLAYER_GRADE", 75, false)]
	[InlineData("STATUS_LEVEL_3", 50000, true)]
	[InlineData("STATUS_LEVEL_3", 49999, false)]
	[InlineData("STATUS_LEVEL_1", -1, true)]
	[InlineData("PLAYER_ASSIST_2", 1000000, true)]
	[InlineData("PLAYER_ASSIST_2", 999999, false)]
	public void Out_of_range_stats_join_the_pass_version(string key, int value, bool pass)
	{
		// Each row stores one stat and offers a single room, versioned either "1.0+pass" or "1.0",
		// so reaching "Mine" shows which version Master_Join chose. Grades above 75 or below 0,
		// STATUS_LEVEL values of 50000 or more or below 0, and assists of 1000000 or more pick the
		// pass version.
		NetworkTests.Join();
		EncryptedPlayerPrefs.SetInt(key, value);
		PhotonServer.AddRoom(pass ? "1.0+pass" : "1.0", "Mine", 1, 20);
		Frames(4);
		Assert.Equal("Mine", PhotonNetwork.room.name);
	}

	// Remote hack search

	[Fact]
	public void Search_asks_answers_and_kicks()
	{
		EncryptedPlayerPrefs.SetString("USER_ID", "Alpha");
		int value = 0;
		// Stores 1..8 in key order, so WOLF_BLOOD = 1, EFFECT_WOLF_FIRE = 2, and so on up to
		// PLAYER_ASSIST_1 = 8. The reply asserted below carries 2..8, so WOLF_BLOOD is not sent.
		foreach (string key in "WOLF_BLOOD EFFECT_WOLF_FIRE PLAYER_GRADE STATUS_LEVEL_0 STATUS_LEVEL_1 STATUS_LEVEL_2 STATUS_LEVEL_3 PLAYER_ASSIST_1".Split(' '))
			EncryptedPlayerPrefs.SetInt(key, ++value);
		HackSearch search = Search();
		search.SendMessage("Send_Player_Data");
		Receive(search, "Net_Rcv_And_Send_Player_Data", Other);
		// The peer's grade of 76 is out of range, so the search answers with a Player_Quit aimed
		// at that peer.
		Receive(search, "Net_Rcv_Player_Data", Other, "Cheat", 0, 76, 0, 0, 0, 0, 0, "device");
		// Expected order: the broadcast request to Others, the reply to the asker, then the kick.
		Assert.Equal(new[] { "Rcv_And_Send_Player_Data Others", "Rcv_Player_Data " + Other, "Player_Quit " + Other }, Sent());
		Assert.Equal(new object[] { PhotonNetwork.player }, PhotonServer.sent[0].args);
		Assert.Equal(new object[] { PhotonNetwork.player, "Alpha", 2, 3, 4, 5, 6, 7, 8, "" }, PhotonServer.sent[1].args);
		// Without the OSXEditor platform set in the next test, no Search_Player button is drawn.
		Assert.DoesNotContain(Engine.gui, g => g.text == "Search_Player");
		NoErrors();
	}

	[Theory]
	[InlineData(75, 0, 1000000, false)]
	[InlineData(76, 0, 0, true)]
	[InlineData(-1, 0, 0, true)]
	[InlineData(10, 0, 1000001, true)]
	[InlineData(10, 49999, 0, false)]
	[InlineData(10, 50000, 0, true)]
	[InlineData(10, -1, 0, true)]
	public void Kick_thresholds(int grade, int level, int honour, bool kicked)
	{
		HackSearch search = Search();
		// Payload slots follow the reply order: name, fire, grade, STATUS_LEVEL_0, three more
		// levels, assist, device. Only grade, the first level and the assist vary. Assist 1000000
		// passes and 1000001 is kicked, while the join test already sends 1000000 to the pass
		// version.
		Receive(search, "Net_Rcv_Player_Data", Other, "Someone", 0, grade, level, 0, 0, 0, honour, "device");
		Assert.Equal(kicked ? new[] { "Player_Quit " + Other } : new string[0], Sent());
	}

	[Fact]
	public void Editor_buttons_kick_or_set_data_by_name()
	{
		Application.platform = RuntimePlatform.OSXEditor;
		HackSearch search = Search();
		search.search_player_name = "Cheat";
		// Clicks request data, kick the named player, push preset data to them, then
		// Search_Player_Set_Hack, which sends only a Player_Quit.
		foreach (string button in new[] { "Player_Data", "Search_Player", "Search_Player_Set_Data", "Search_Player_Set_Hack" })
		{
			Engine.Click(button);
			Frames(1);
		}
		Assert.Equal(new[] { "Rcv_And_Send_Player_Data Others", "Player_Quit " + Other, "Player_Set_Data " + Other, "Player_Quit " + Other }, Sent());
		object[] data = PhotonServer.sent[2].args;
		Assert.Equal(new object[] { 2, 22, 81, 20, 47, 30 }, data);
		// Playing the pushed values back stores them in the six prefs in order and sets PASS to 1.
		// The quit RPC then raises the engine's quit count once.
		Receive(search, "Net_Player_Set_Data", data);
		Receive(search, "Net_Player_Quit");
		Assert.Equal(new[] { 2, 22, 81, 20, 47, 30, 1 }, "EFFECT_WOLF_FIRE PLAYER_GRADE STATUS_LEVEL_0 STATUS_LEVEL_1 STATUS_LEVEL_2 STATUS_LEVEL_3 PASS".Split(' ').Select(k => EncryptedPlayerPrefs.GetInt(k)));
		Assert.Equal(1, Engine.quitCount);
		NoErrors();
	}

	// Auto hack crawl

	[Fact]
	public void Crawl_joins_after_5_s_and_searches()
	{
		PhotonServer.AddRoom("2.0", "Full", 1, 1);
		PhotonServer.AddRoom("2.0", "Open", 2, 20);
		WolfOnline_Auto_Hackcheck crawl = Crawl();
		// No room is joined in the first 250 frames. By frame 255 the crawler has skipped the full
		// room, joined "Open" and sent exactly one data request.
		Frames(250);
		Assert.Null(PhotonNetwork.room);
		Frames(5);
		Assert.Equal("Open", PhotonNetwork.room.name);
		Assert.Equal("Net_Rcv_And_Send_Player_Data", PhotonServer.sent.Single().method);
		Assert.Equal("eu.example", crawl.label_server.text);
		Assert.Equal("Connected", crawl.label_Network_State.text);
		NoErrors();
	}

	[Fact]
	public void Crawl_disconnects_when_nothing_to_join()
	{
		PhotonServer.AddRoom("2.0", "Full", 1, 1);
		PhotonServer.AddRoom("1.0", "Other", 1, 20);
		WolfOnline_Auto_Hackcheck crawl = Crawl();
		// The only "2.0" room is full and the other room is "1.0", so the crawler disconnects
		// within 260 frames without sending any RPC.
		Frames(260);
		Assert.False(PhotonNetwork.connected);
		Assert.Equal("Disconnected", crawl.label_Network_State.text);
		Assert.Empty(PhotonServer.sent);
	}
}
