/*
 * Drives the menu and HUD screens in isolated scenes: wolf selection, the map popup, the stats
 * popup with skill level ups, notices, the network-loss and update popups, GameUI's popup openers,
 * the point shop and its purchases, scene moves, resolution and the loading overlay. Each test
 * builds only the objects a screen looks up, by name or tag, and sends it button messages. It then
 * checks the encrypted prefs, which objects are active, the HUD and banner state and the scenes
 * requested. Rec stands in for outside receivers and collects their messages in static lists that
 * the constructor clears before each test.
 */
using System.Collections.Generic;
using System.Linq;
using Unibill;
using UnityEngine;
using Xunit;
using P = EncryptedPlayerPrefs;

/// <summary>Screens and menus: wolf selection, map travel, stats, notices, network lost, update prompt, popups, point shop, scene change.</summary>
public class ScreenTests : Scene
{
	/// <summary>Hears what the screens send to objects whose scripts are not part of the code (scene mover, web view, fader, player).</summary>
	class Rec : MonoBehaviour
	{
		/// <summary>
		/// Static so that instances cloned from prefabs record into the same lists the test reads.
		/// </summary>
		public static List<string> moves = new List<string>(), calls = new List<string>();
		void Awake() { calls.Add("Awake " + name); }
		void Move_Scene(string scene) { moves.Add(scene); }
		void Close() { calls.Add("Close"); }
		void AttackOFF() { calls.Add("AttackOFF"); }
		void fadeOut() { calls.Add("fadeOut"); }
	}

	/// <summary>
	/// Order matches the joined text in the info test: identity, grade, kill, death, assist, point,
	/// four level points, four levels.
	/// </summary>
	static readonly string[] InfoLabels = { "Label User ID", "Label User Grade", "Label User Kill", "Label User Death", "Label User Assist", "Label User Point",
		"Label Attack Level Point", "Label Defence Level Point", "Label Speed Level Point", "Label Strength Level Point",
		"Label Attack Level", "Label Defence Level", "Label Speed Level", "Label Strength Level" };

	public ScreenTests() { Rec.moves.Clear(); Rec.calls.Clear(); }

	/// <summary>
	/// HudToggle switches RadarArrows together with the HUD, so Hud() reads RadarArrows.
	/// </summary>
	static GameObject Cam() { return MainCamera(typeof(MoveScene), typeof(HudToggle), typeof(RadarArrows)); }

	/// <summary>The HUD's state, as HudToggle switches the radar with it.</summary>
	static bool Hud() { return Camera.main.GetComponent<RadarArrows>().enabled; }

	static BannerView Banner(bool shown = true)
	{
		// A fresh banner per test, so shown and destroyed reflect only this test's screens.
		Admob.bannerView = new BannerView();
		if (shown) Admob.bannerView.Show();
		return Admob.bannerView;
	}

	/// <summary>
	/// A level load takes effect after one frame.
	/// </summary>
	static string Loaded() { Frames(1); return Application.loadedLevelName; }

	static void Connect() { PhotonNetwork.ConnectUsingSettings("1"); Frames(1); Assert.True(PhotonNetwork.connected); }

	static GameObject[] Objs(int n) { return Enumerable.Range(0, n).Select(i => Obj("o" + i)).ToArray(); }

	/// <summary>
	/// Three objects with only the second active give "010".
	/// </summary>
	static string On(GameObject[] gs) { return string.Concat(gs.Select(g => g.activeSelf ? "1" : "0")); }

	static WolfOnline_Select_Wolf Select()
	{
		WolfOnline_Select_Wolf s = Obj("Select").AddComponent<WolfOnline_Select_Wolf>();
		s.wolf = Objs(3);
		s.sprite_Blood = Objs(6);
		s.Sprite_Select_Focus = Objs(4);
		return s;
	}

	/// <summary>The popup root and the two notice prefabs the screens instantiate.</summary>
	static void Popups()
	{
		Obj("Popup Root").AddComponent<HUDRoot_Popup>();
		// Each notice prefab carries its label, so tests read the text straight from the
		// component.
		Prefab("Popup_information", g => { g.tag = "Popup_Infomation"; UILabel l = Label(g, "Label"); g.AddComponent<Popup_Infomation>().label = l; });
		Prefab("Popup_Notice", g => { g.tag = "Popup_Notice"; UILabel l = Label(g, "Label"); g.AddComponent<Popup_Notice>().label = l; });
	}

	static GameObject Info()
	{
		GameObject info = Obj("Popup_Info", "Popup_Info");
		foreach (string n in InfoLabels) Label(info, n);
		// All start disabled, which shows the test which one the popup turns on.
		foreach (string n in new[] { "Sprite Moutain Wolf", "Sprite Snow Wolf", "Sprite Wild Wolf" })
			Obj(n, null, info).AddComponent<UISprite>().enabled = false;
		info.AddComponent<AudioSource>().clip = new AudioClip { name = "level up", length = 1 };
		info.AddComponent<Popup_Info>();
		return info;
	}

	/// <summary>
	/// Finds each child label by name and joins their texts with "|".
	/// </summary>
	static string Texts(GameObject g, IEnumerable<string> labels) { return string.Join("|", labels.Select(n => g.transform.Find(n).GetComponent<UILabel>().text)); }

	/// <summary>A popup whose text label is the child "Label Content".</summary>
	static UILabel Content<T>(out GameObject popup) where T : MonoBehaviour
	{
		popup = Obj(typeof(T).Name);
		UILabel label = Label(popup, "Label Content");
		popup.AddComponent<T>();
		return label;
	}

	static Shop_Point Shop()
	{
		GameObject shop = Obj("Shop");
		Shop_Point s = shop.AddComponent<Shop_Point>();
		shop.AddComponent<MoveScene>();
		s.label_point = Label(shop, "Point");
		s.label_point.tag = "Shop_Point_LabelPoint";
		s.label_notice = Label(shop, "Notice");
		// Nine price labels, one per purchasable pack.
		s.label_price = Enumerable.Range(0, 9).Select(i => Label(shop, "Price " + i)).ToArray();
		return s;
	}

	// ---- Wolf selection ----

	[Fact]
	public void First_visit_picks_a_lineage_stores_the_choice_and_goes_to_the_tutorial()
	{
		Cam();
		WolfOnline_Select_Wolf s = Select();
		Frames(1);
		// A first visit picks a random lineage from 0 to 2 and shows only that wolf.
		int first = P.GetInt("WOLF_BLOOD");
		Assert.InRange(first, 0, 2);
		Assert.Equal(1, s.wolf.Count(w => w.activeSelf));
		Assert.True(s.wolf[first].activeSelf);
		// Snow is lineage 1, giving wolves "010" and layer "Player_1". Role 2 then lights focus
		// index 2 and is stored as WOLF_SELECTE_1.
		s.SendMessage("Select_Snow_Wolf");
		Assert.Equal("010", On(s.wolf));
		Assert.Equal("010101", On(s.sprite_Blood));
		Assert.Equal(1, P.GetInt("WOLF_BLOOD"));
		Assert.Equal("Player_1", P.GetString("USER_WOLF_LAYER"));
		s.SendMessage("Button_Wolf_Select_2");
		Assert.Equal("0010", On(s.Sprite_Select_Focus));
		Assert.Equal(2, P.GetInt("WOLF_SELECTE_1"));
		s.SendMessage("Button_Ok");
		// OK without a name stores "Unnamed" and opens the tutorial instead of a map.
		Assert.Equal("Unnamed", P.GetString("USER_ID"));
		Assert.Equal("WolfOnline_Tutorial", Loaded());
		NoErrors();
	}

	[Fact]
	public void Selection_screen_keeps_a_role_per_lineage()
	{
		WolfOnline_Select_Wolf s = Select();
		Frames(1);
		s.SendMessage("Select_Snow_Wolf");
		s.SendMessage("Button_Wolf_Select_3");
		s.SendMessage("Select_Wild_Wolf");
		// Each lineage keeps its own role. After 3 is picked for snow, wild shows role 0 ("1000");
		// later wild shows 1 and snow 3 again. Wild uses layer Player_2 and mountain uses Player.
		Assert.Equal("001|001110|Player_2|1000", On(s.wolf) + "|" + On(s.sprite_Blood) + "|" + P.GetString("USER_WOLF_LAYER") + "|" + On(s.Sprite_Select_Focus));
		s.SendMessage("Button_Wolf_Select_1");
		s.SendMessage("Select_Mountain_Wolf");
		Assert.Equal("100|100011|Player|1000", On(s.wolf) + "|" + On(s.sprite_Blood) + "|" + P.GetString("USER_WOLF_LAYER") + "|" + On(s.Sprite_Select_Focus));
		s.SendMessage("Select_Wild_Wolf");
		Assert.Equal("0100", On(s.Sprite_Select_Focus));
		s.SendMessage("Select_Snow_Wolf");
		Assert.Equal("0001", On(s.Sprite_Select_Focus));
		NoErrors();
	}

	[Theory]
	[InlineData(1, "WolfOnline_Map_Snow")]
	[InlineData(2, "WolfOnline_Map_Wild")]
	[InlineData(7, "WolfOnline_Map_Mountain")]
	public void Returning_user_keeps_lineage_and_name_and_OK_moves_once_to_its_map(int blood, string map)
	{
		// The flag marks a returning user. Blood 7 leads to the mountain map and stays stored as
		// 7.
		P.SetInt("WOLFONLINE_SELECT_WOLF_FIRST_FLAG", 1);
		P.SetInt("WOLF_BLOOD", blood);
		P.SetString("USER_ID", "Rex");
		MainCamera(typeof(Rec));
		WolfOnline_Select_Wolf s = Select();
		Frames(1);
		Assert.Equal(blood, P.GetInt("WOLF_BLOOD"));
		// The second OK is ignored, so one map move is recorded before Back asks for the main
		// scene.
		s.SendMessage("Button_Ok");
		s.SendMessage("Button_Ok");
		s.SendMessage("Button_Back");
		Assert.Equal(new[] { map, "WolfOnline_Main" }, Rec.moves);
		Assert.Equal("Rex", P.GetString("USER_ID"));
		NoErrors();
	}

	// ---- Map travel ----

	[Fact]
	public void Map_button_moves_to_its_map_while_the_banner_stays_hidden()
	{
		Cam();
		BannerView banner = Banner();
		GameObject map = Obj("Popup_Map", "Popup_Map");
		map.AddComponent<Popup_Map>();
		Frames(1);
		// Opening the map hides the banner, and a Show after that is undone by the next frame.
		Assert.False(banner.shown);
		banner.Show();
		Frames(1);
		Assert.False(banner.shown);
		map.SendMessage("Button_Arcane_River");
		Assert.Equal("WolfOnline_Map_Fish", Loaded());
		NoErrors();
	}

	[Fact]
	public void Map_ignores_the_current_map_moves_only_once_and_Close_restores_hud_and_banner()
	{
		Application.LoadLevel("WolfOnline_Map_Snow");
		MainCamera(typeof(Rec), typeof(HudToggle), typeof(RadarArrows)).GetComponent<RadarArrows>().enabled = false;
		BannerView banner = Banner(false);
		GameObject map = Obj("Popup_Map", "Popup_Map");
		map.AddComponent<Popup_Map>();
		// On the snow map Snowstorm is ignored. After HellGate moves once, Wildland is ignored
		// too.
		map.SendMessage("Button_Snowstorm");
		map.SendMessage("Button_HellGate");
		map.SendMessage("Button_Wildland");
		Assert.Equal(new[] { "WolfOnline_Map_Hell" }, Rec.moves);
		// Close destroys the popup and turns the HUD and banner on, though both were off before.
		map.SendMessage("Button_Close");
		Assert.True(map == null);
		Assert.True(Hud());
		Assert.True(banner.shown);
		NoErrors();
	}

	// ---- Stats and level up ----

	[Fact]
	public void Info_fills_the_stats_and_a_level_up_raises_the_skill_and_tells_the_player()
	{
		P.SetString("USER_ID", "Rex");
		P.SetInt("WOLF_BLOOD", 1);
		P.SetInt("PLAYER_GRADE", 7);
		P.SetInt("PLAYER_KILL", 3);
		P.SetInt("PLAYER_DEATH", 2);
		P.SetInt("PLAYER_ASSIST_1", 4);
		P.SetFloat("PLAYER_POINT", 500);
		P.SetInt("STATUS_LEVEL_2", 4);
		Popups();
		ThirdPersonController wolf = Obj("Wolf", "Player").AddComponent<ThirdPersonController>();
		wolf.enabled = false;
		GameObject info = Info();
		Frames(1);
		// Grade 7 reads "Lv02Lv02". Each level label shows its stored level plus one, so
		// STATUS_LEVEL_2 4 reads "Lv.5". The four level points read 0.
		Assert.Equal("Rex|Lv02Lv02|3|2|4|500|0|0|0|0|Lv.1|Lv.1|Lv.5|Lv.1", Texts(info, InfoLabels));
		// WOLF_BLOOD 1 turns on the second sprite, the snow wolf's.
		Assert.Equal("FTF", string.Concat(info.GetComponentsInChildren<UISprite>().Select(u => u.enabled ? "T" : "F")));
		// Two speed level ups raise STATUS_LEVEL_2 from 4 to 6 and push 6 into the disabled
		// controller tagged Player. The point label stays at 500.
		info.SendMessage("Button_Speed");
		info.SendMessage("Button_Speed");
		Assert.Equal(6, P.GetInt("STATUS_LEVEL_2"));
		Assert.Equal(6, wolf.Speed_Level);
		Assert.Equal("500|Lv.7", Texts(info, new[] { "Label User Point", "Label Speed Level" }));
		// The two level ups leave a single yellow SKILL LEVEL UP notice under the popup root, and
		// the level-up sound plays.
		UILabel notice = HUDRoot_Popup.go.GetComponentsInChildren<Popup_Infomation>().Single().label;
		Assert.Equal("SKILL LEVEL UP", notice.text);
		Assert.Equal(Color.yellow, notice.color);
		Assert.True(info.GetComponent<AudioSource>().isPlaying);
		NoErrors();
	}

	[Theory]
	[InlineData(0, "")]
	[InlineData(6, "Lv02")]
	[InlineData(10, "Lv02Lv02Lv02Lv02Lv02")]
	public void Grade_text_repeats_the_tier_by_place_in_it(int grade, string text)
	{
		P.SetInt("PLAYER_GRADE", grade);
		GameObject info = Info();
		Frames(1);
		// Grade 0 shows nothing, 6 one "Lv02", 7 two, 10 five.
		Assert.Equal(text, Texts(info, new[] { "Label User Grade" }));
	}

	[Fact]
	public void Short_of_points_opens_one_notice_that_blocks_the_info_until_it_closes()
	{
		P.SetFloat("PLAYER_POINT", -1);
		Application.systemLanguage = SystemLanguage.Spanish;
		Cam().GetComponent<RadarArrows>().enabled = false;
		Popups();
		BannerView banner = Banner(false);
		GameObject wolf = Obj("Wolf", "Player");
		RPC_Damage rpc = wolf.AddComponent<RPC_Damage>();
		rpc.enabled = false;
		rpc.label_point = Label(wolf, "Point");
		GameObject info = Info();
		Frames(1);
		// With -1 points, the attack level up opens the Spanish purchase notice and changes
		// neither the level nor the points.
		info.SendMessage("Button_Attack");
		Popup_Notice notice = HUDRoot_Popup.go.GetComponentInChildren<Popup_Notice>();
		Assert.Equal("El point esta baja. Desea ir a la pantalla de compra?", notice.label.text);
		Assert.Equal(0, P.GetInt("STATUS_LEVEL_0"));
		Assert.Equal(-1f, P.GetFloat("PLAYER_POINT"));
		P.SetFloat("PLAYER_POINT", 100);
		// While the notice is open, the info popup ignores Defence and Close, even with 100 points
		// stored.
		info.SendMessage("Button_Defence");
		info.SendMessage("Button_Close");
		Assert.Equal(0, P.GetInt("STATUS_LEVEL_1"));
		Assert.True(info != null);
		Assert.Single(HUDRoot_Popup.go.GetComponentsInChildren<Popup_Notice>());
		// No closes only the notice. HUD and banner stay off until the info popup closes, which
		// also sets the player's point label to 100.
		notice.SendMessage("Button_No");
		Assert.True(notice == null);
		Assert.False(Hud() || banner.shown);
		info.SendMessage("Button_Close");
		Assert.True(info == null);
		Assert.True(Hud() && banner.shown);
		Assert.Equal("100", rpc.label_point.text);
		NoErrors();
	}

	// ---- Notices ----

	[Fact]
	public void Purchase_notice_speaks_german_and_Yes_goes_to_the_shop_once_and_best_player_closes()
	{
		Application.systemLanguage = SystemLanguage.German;
		MainCamera(typeof(Rec));
		Popups();
		GameObject notice = (GameObject)Object.Instantiate(Resources.Load("Popup_Notice"));
		Assert.Equal("Wollen Sie Points kaufen?", notice.GetComponent<Popup_Notice>().label.text);
		// The second Yes is ignored, so the shop scene is requested once.
		notice.SendMessage("Button_Yes");
		notice.SendMessage("Button_Yes");
		Assert.Equal(new[] { "WolfOnline_Shop_Point" }, Rec.moves);
		GameObject best = Obj("Popup_Best_Player");
		UILabel label = Label(best, "Label");
		best.AddComponent<Popup_Best_Player>().label = label;
		Frames(1);
		Assert.Equal("Best Player", label.text);
		// Best Player shows its English text, and the button destroys the popup.
		best.SendMessage("Button_Best_Player");
		Assert.True(best == null);
		NoErrors();
	}

	// ---- Network lost ----

	[Fact]
	public void Network_popup_clears_the_screen_and_offers_reload_or_main()
	{
		Application.LoadLevel("WolfOnline_Map_Lava");
		Application.systemLanguage = SystemLanguage.Italian;
		MainCamera(typeof(Rec), typeof(HudToggle), typeof(RadarArrows));
		BannerView banner = Banner();
		GameObject[] others = { Obj("Map", "Popup_Map"), Obj("Info", "Popup_Info"), Obj("Notice", "Popup_Notice"), Obj("Web", "WebView") };
		others[3].AddComponent<Rec>();
		UILabel label = Content<Popup_Network>(out GameObject popup);
		// Opening the network popup sends Close to the WebView, destroys it and every other popup,
		// hides the HUD and destroys the banner.
		Frames(1);
		Assert.All(others, o => Assert.True(o == null));
		Assert.Contains("Close", Rec.calls);
		Assert.False(Hud());
		Assert.True(banner.destroyed);
		Assert.Equal("La connessione del network è stata persa. Vorresti riconnettere?", label.text);
		// Yes reloads the current map; No goes to the main scene.
		popup.SendMessage("Button_Yes");
		popup.SendMessage("Button_No");
		Assert.Equal(new[] { "WolfOnline_Map_Lava", "WolfOnline_Main" }, Rec.moves);
		NoErrors();
	}

	// ---- Update prompt ----

	[Fact]
	public void Update_prompt_hides_the_buttons_and_Yes_opens_the_store_page()
	{
		GameObject buttons = Obj("Buttons");
		UILabel label = Content<Popup_Server>(out GameObject popup);
		Frames(1);
		Assert.False(buttons.activeSelf);
		Assert.Equal("A new version is available now. Please update your application.", label.text);
		popup.SendMessage("Button_Yes");
		Assert.StartsWith("market://details?id=", Engine.openedURLs.Single());
		NoErrors();
	}

	[Fact]
	public void Unlisted_language_falls_back_to_english_and_korean_gets_its_own_text()
	{
		// Japanese has no text of its own, so every screen falls back to English. Korean, set
		// afterwards, gives Best Player a label that is neither English nor empty.
		Application.systemLanguage = SystemLanguage.Japanese;
		Cam();
		Popups();
		UILabel network = Content<Popup_Network>(out _), server = Content<Popup_Server>(out _);
		Shop_Point shop = Shop();
		Frames(1);
		Assert.StartsWith("The network connection has been lost.", network.text);
		Assert.StartsWith("A new version is available", server.text);
		Assert.StartsWith("If you make a payment", shop.label_notice.text);
		Assert.StartsWith("Would you like", ((GameObject)Object.Instantiate(Resources.Load("Popup_Notice"))).GetComponent<Popup_Notice>().label.text);
		Application.systemLanguage = SystemLanguage.Korean;
		GameObject best = Obj("Popup_Best_Player");
		UILabel label = Label(best, "Label");
		best.AddComponent<Popup_Best_Player>().label = label;
		Frames(1);
		Assert.NotEqual("Best Player", label.text);
		Assert.NotEqual("", label.text);
		NoErrors();
	}

	// ---- Popup opening ----

	[Fact]
	public void Create_Map_opens_one_map_popup_under_the_root_and_hides_the_hud()
	{
		Cam();
		BannerView banner = Banner();
		Obj("Popup Root").AddComponent<HUDRoot_Popup>();
		Obj("Wolf", "Player").AddComponent<Rec>();
		UIJoystick stick = Obj("Joystick", "NGUI_JOYSTICK").AddComponent<UIJoystick>();
		stick.position = new Vector2(1, 0);
		Prefab("Popup_Map", g => { g.tag = "Popup_Map"; g.AddComponent<Popup_Map>(); });
		GameObject ui = Obj("GameUI");
		ui.AddComponent<GameUI>();
		ui.SendMessage("Create_Map");
		// The second Create_Map is ignored. The result is one popup under the popup root, one
		// AttackOFF to the player and a recentred joystick.
		ui.SendMessage("Create_Map");
		Assert.Equal(HUDRoot_Popup.go.transform, GameObject.FindGameObjectsWithTag("Popup_Map").Single().transform.parent);
		Assert.Equal(1, Rec.calls.Count(c => c == "AttackOFF"));
		Assert.Equal(0f, stick.position.x);
		Assert.False(Hud() || banner.shown);
		NoErrors();
	}

	[Fact]
	public void Notice_opens_only_with_a_player_and_No_alone_restores_hud_and_banner()
	{
		Cam();
		BannerView banner = Banner();
		Popups();
		Obj("Joystick", "NGUI_JOYSTICK").AddComponent<UIJoystick>();
		GameObject ui = Obj("GameUI");
		ui.AddComponent<GameUI>();
		// Without an object tagged Player, no notice opens and nothing is hidden.
		ui.SendMessage("Create_Notice");
		Assert.Null(GameObject.FindWithTag("Popup_Notice"));
		Assert.True(Hud() && banner.shown);
		Obj("Wolf", "Player");
		ui.SendMessage("Create_Notice");
		GameObject notice = GameObject.FindWithTag("Popup_Notice");
		Assert.False(Hud() || banner.shown);
		notice.SendMessage("Button_No");
		Assert.True(notice == null);
		Assert.True(Hud() && banner.shown);
		NoErrors();
	}

	// ---- Point shop ----

	[Fact]
	public void Shop_disconnects_shows_prices_and_a_completed_purchase_adds_its_points()
	{
		Connect();
		BannerView banner = Banner();
		P.SetFloat("PLAYER_POINT", 100);
		Shop_Point shop = Shop();
		Frames(1);
		// Opening the shop disconnects from Photon and destroys the banner. Prices run from $0.99
		// first to $299.99 last.
		Assert.False(PhotonNetwork.connected);
		Assert.True(banner.destroyed);
		Assert.All(shop.label_price, l => Assert.StartsWith("$", l.text));
		Assert.Equal("$0.99|$299.99", shop.label_price[0].text + "|" + shop.label_price[8].text);
		Assert.Equal("100", shop.label_point.text);
		Assert.StartsWith("If you make a payment", shop.label_notice.text);
		// Buy_Point only starts a purchase, and points change when Unibill reports it complete.
		// point_50000 adds 50000 and sets EFFECT_WOLF_FIRE to 2.
		shop.SendMessage("Buy_Point", 3);
		Assert.Equal(100f, P.GetFloat("PLAYER_POINT"));
		Assert.Equal(0, P.GetInt("EFFECT_WOLF_FIRE"));
		Unibiller.CompletePurchaseForTest("point_50000");
		Assert.Equal(50100f, P.GetFloat("PLAYER_POINT"));
		Assert.Equal(2, P.GetInt("EFFECT_WOLF_FIRE"));
		Assert.Equal("50100", shop.label_point.text);
		shop.SendMessage("Button_Back");
		Assert.Equal("WolfOnline_Main", Loaded());
		NoErrors();
	}

	[Fact]
	public void Each_pack_adds_the_points_its_product_names()
	{
		Shop();
		Frames(1);
		float total = 0;
		foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
		{
			Unibiller.CompletePurchaseForTest(item.Id);
			// Each pack adds the number after "point_" in its id, e.g. point_50000 adds 50000, and
			// the total accumulates across packs.
			total += float.Parse(item.Id.Substring("point_".Length));
			Assert.Equal(total, P.GetFloat("PLAYER_POINT"));
		}
		Assert.Equal(9, Unibiller.AllPurchasableItems.Length);
		NoErrors();
	}

	// ---- Scene change ----

	[Fact]
	public void Move_Scene_fades_disconnects_waits_2s_for_the_loading_prefab_and_loads_once()
	{
		Connect();
		GameObject cam = MainCamera(typeof(MoveScene));
		Obj("Fade", "FadeInOut").AddComponent<Rec>();
		cam.GetComponent<MoveScene>().loading_process = Prefab("Loading", g => g.AddComponent<Rec>());
		// The second Move_Scene is ignored. One fadeOut, MOVE_SCENE_FLAG 1 and the disconnect
		// happen at once; the loading prefab and the first scene appear only between frames 99 and
		// 101.
		cam.SendMessage("Move_Scene", "WolfOnline_Map_Snow");
		cam.SendMessage("Move_Scene", "WolfOnline_Map_Wild");
		Assert.Equal(1, Rec.calls.Count(c => c == "fadeOut"));
		Assert.Equal(1, PlayerPrefs.GetInt("MOVE_SCENE_FLAG"));
		Assert.False(PhotonNetwork.connected);
		Frames(99);
		Assert.Equal("", Application.loadedLevelName);
		Assert.DoesNotContain("Awake Loading(Clone)", Rec.calls);
		Frames(2);
		Assert.Contains("Awake Loading(Clone)", Rec.calls);
		Assert.Equal("WolfOnline_Map_Snow", Application.loadedLevelName);
		NoErrors();
	}

	[Theory]
	[InlineData(960, 640, "480x320")]
	[InlineData(960, 641, "960x641")]
	public void Resolution_drops_screens_up_to_960x640_and_loads_the_main_level(int width, int height, string size)
	{
		Screen.width = width;
		Screen.height = height;
		Obj("Boot").AddComponent<Resolution>();
		// 960x640 or smaller halves both sides, while 960x641 stays as it is. Either way the main
		// level loads.
		Assert.Equal(size, Screen.width + "x" + Screen.height);
		Assert.EndsWith("Main", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void Loading_places_itself_and_cycles_its_frames_over_the_fade()
	{
		Loading loading = Obj("Loading").AddComponent<Loading>();
		loading.fadeOutTexture = new Texture2D(4, 4) { name = "fade" };
		loading.loading_Texture = new[] { new Texture2D(64, 32) { name = "a" }, new Texture2D(64, 32) { name = "b" } };
		Frames(1);
		// The loading object moves to (0.5, 0.5, 11), and the fade covers the 1280x800 screen. The
		// 64x32 frame is centred at ((1280 − 64) / 2, (800 − 32) / 2) = (608, 384).
		Assert.Equal(new Vector3(0.5f, 0.5f, 11), loading.transform.position);
		Assert.Equal(new Rect(0, 0, 1280, 800), Engine.gui[0].rect);
		Assert.Equal(new Rect(608, 384, 64, 32), Engine.gui[1].rect);
		string drawn = string.Join(" ", Engine.gui.Select(g => g.text));
		Frames(1);
		drawn += " " + string.Join(" ", Engine.gui.Select(g => g.text));
		Frames(1);
		drawn += " " + string.Join(" ", Engine.gui.Select(g => g.text));
		// Each frame draws the fade and then the next texture, wrapping from b back to a.
		Assert.Equal("fade a fade b fade a", drawn);
		// With no textures nothing is drawn, not even the fade.
		loading.loading_Texture = new Texture2D[0];
		Frames(1);
		Assert.Empty(Engine.gui);
		NoErrors();
	}
}
