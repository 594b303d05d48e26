/*
 * Exercises HUD, toggle, frame-rate, GUI-texture scaling, radar demo, sound, chat-filter, ping and
 * worker-thread scripts, each in a fresh scene built with the Scene helpers. A test adds only the
 * objects and components it needs, advances the engine with Frames, and then asserts on component
 * fields, GUI draw records or captured output. Most tests end by requiring Engine.errors to be
 * empty. Because Scene resets the engine around every test, no state carries from one test to the
 * next.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The HUD and the small parts.</summary>
public class SmallPartsTests : Scene
{
	/// <summary>
	/// Width of the first DrawTexture entry recorded in Engine.gui, or null when nothing of that
	/// kind was drawn; the HUD tests use it to read the health bar.
	/// </summary>
	static float? Bar() { return Engine.gui.Where(g => g.kind == "DrawTexture").Select(g => (float?)g.rect.width).FirstOrDefault(); }

	[Fact]
	public void Hud_bar_is_sized_by_health_shown_near_the_player_and_removed_at_zero()
	{
		MainCamera().transform.position = new Vector3(0, 0, -10);
		Obj("Wolf", "Player");
		GameObject deer = Obj("Deer");
		deer.transform.position = Vector3.right;
		Weak_Animals w = deer.AddComponent<Weak_Animals>();
		w.health = 50;
		CharacterHUD h = deer.AddComponent<CharacterHUD>();
		h.character = w;
		Frames();
		// At health 50 and one unit from the player the bar is expected to be 20 wide.
		Assert.Equal(20, Bar());
		// Twenty units away is expected to be far enough that no bar is drawn at all.
		deer.transform.position = new Vector3(20, 0, 0);
		Frames();
		Assert.Null(Bar());
		h.AlwayShow = true;
		w.health = 0;
		Frames(2);
		// A destroyed component compares equal to null through Unity's equality, which is how
		// removal at zero health is detected.
		Assert.True(h == null);
		NoErrors();
	}

	[Fact]
	public void Hud_toggle_switches_huds_radar_and_game_ui_but_not_on_for_a_ragdoll()
	{
		GameObject ui = Obj("GameUI"), p = Obj("Wolf", "Player"), t = Obj("Toggle");
		UIJoystick joy = Obj("Stick", "NGUI_JOYSTICK").AddComponent<UIJoystick>();
		joy.position = new Vector2(1, 1);
		CharacterHUD hud = Obj("Deer").AddComponent<CharacterHUD>();
		RadarArrows radar = t.AddComponent<RadarArrows>();
		t.AddComponent<HudToggle>();
		t.AddComponent<GameUI_OnOff>();
		Func<bool[]> state = () => new[] { hud.onOff_Flag, radar.enabled, ui.activeSelf };
		t.SendMessage("CharacterHUD_SetOnOff", false);
		// On the Ragdoll_No_Eat layer, switching on must leave the HUD flag, the radar and the
		// game UI all off.
		p.layer = LayerMask.NameToLayer("Ragdoll_No_Eat");
		t.SendMessage("CharacterHUD_SetOnOff", true);
		Assert.Equal(new[] { false, false, false }, state());
		p.layer = 0;
		t.SendMessage("CharacterHUD_SetOnOff", true);
		Assert.Equal(new[] { true, true, true }, state());
		// Switching on is also expected to reset the joystick, which was moved to (1,1) above.
		Assert.Equal(new Vector2(0, 0), joy.position);
		NoErrors();
	}

	[Fact]
	public void Frame_rate_is_averaged_and_ShowFps_makes_and_removes_its_display()
	{
		GameObject g = Obj("Fps");
		GUIText text = g.AddComponent<GUIText>();
		g.AddComponent<FramesPerSecond>();
		FramesPerSecond bare = Obj("Bare").AddComponent<FramesPerSecond>();
		ShowFps show = Obj("Show").AddComponent<ShowFps>();
		Frames(24);
		// The averaged rate is not shown yet after 24 frames; two more frames produce the first
		// value.
		Assert.Equal("", text.text);
		Frames(2);
		Assert.Equal("50.00", text.text);
		// A FramesPerSecond without a GUIText beside it is expected to disable itself.
		Assert.False(bare.enabled);
		Frames(80);
		// 20.0ms and 50.00FPS agree with each other, since 1000 / 20 = 50.
		Assert.Equal("20.0ms 50.00FPS", GameObject.Find("FPS Display").guiText.text);
		show.enabled = false;
		// Disabling ShowFps must remove the display object it created.
		Assert.Null(GameObject.Find("FPS Display"));
		NoErrors();
	}

	[Theory]
	[InlineData(false, -100f, 200f)]
	[InlineData(true, -480f, 960f)]
	public void Gui_texture_scales_from_480_by_320_or_takes_the_full_width(bool full, float x, float width)
	{
		// 960 by 640 is twice 480 by 320, so the inset (0,10,100,50) scales to y 20, width 200 and
		// height 100. With full width the width becomes 960 instead. In both cases x is minus half
		// the width.
		Screen.width = 960;
		Screen.height = 640;
		GameObject g = Obj("Bar");
		GUITexture t = g.AddComponent<GUITexture>();
		t.pixelInset = new Rect(0, 10, 100, 50);
		g.AddComponent<Drag_Texture>().check_screen_width = full;
		Frames();
		Assert.Equal(new Rect(x, 20, width, 100), t.pixelInset);
	}

	[Fact]
	public void Radar_demo_moves_by_keys_and_its_buttons_spawn_enemies_and_change_settings()
	{
		GameObject g = Obj("Demo");
		RadarArrows a = g.AddComponent<RadarArrows>();
		g.AddComponent<ExampleScene>().enemy = Obj("Enemy").transform;
		Engine.keys.UnionWith(new[] { KeyCode.W, KeyCode.RightArrow });
		// The buttons are clicked before any frame runs, and the keys stay held for both frames.
		foreach (string b in new[] { "Spawn Enemy", "+", "Hover on-screen" }) Engine.Click(b);
		Frames(2);
		Assert.Equal(new Vector3(0, 1, 0), g.transform.position);
		Assert.Equal(2, g.transform.eulerAngles.y, 3);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Transform)), o => o.name == "Enemy(Clone)");
		Assert.Equal((0.6f, 1f, 32f, false), (a.blindSpot, a.distanceAbove, a.size, a.hoverOnScreen));
		NoErrors();
	}

	[Fact]
	public void Sounds_play_by_index_replay_only_when_changed_or_ended_and_take_a_free_source()
	{
		GameObject g = Obj("Wolf");
		PlayerSound s = g.AddComponent<PlayerSound>();
		AudioSource src = g.GetComponent<AudioSource>();
		s.audio_clip = new[] { new AudioClip { name = "a" }, new AudioClip { name = "b" } };
		s.audio_pitch = 2;
		s.audio_volume = 0.5f;
		s.SetAudioPlay2(1, false, 1);
		Assert.Equal(("b", 2f, 0.5f, 1f, true), (src.clip.name, src.pitch, src.volume, src.panLevel, src.isPlaying));
		// Index 5 is out of range for the two clips, so clip b and its settings are expected to
		// stay.
		s.SetAudioPlay(5, true);
		Assert.Equal(("b", false), (src.clip.name, src.loop));
		Frames(20);
		s.Check_AudioPlay(1, false, true);
		Frames(10);
		// After 30 frames the clip is no longer playing.
		Assert.False(src.isPlaying);
		s.Check_AudioPlay(1, false, true);
		// Because the clip has ended, the same request starts it again.
		Assert.True(src.isPlaying);
		s.Check_AudioPlay(1, false, false);
		Assert.False(src.isPlaying);
		s.Check_AudioPlay(0, true, false);
		// This call is expected to switch to clip a with volume 0.8 and pan level 0.
		Assert.Equal(("a", 0.8f, 0f, true), (src.clip.name, src.volume, src.panLevel, src.isPlaying));
		GameObject d = Obj("Hits");
		AudioSource[] two = { Obj("A", null, d).AddComponent<AudioSource>(), Obj("B", null, d).AddComponent<AudioSource>() };
		foreach (AudioSource x in two) x.clip = s.audio_clip[0];
		Sound_Effect_Damage e = d.AddComponent<Sound_Effect_Damage>();
		two[0].gameObject.AddComponent<Sound_Effect>();
		Frames();
		e.Play();
		Assert.Equal(new[] { true, false }, two.Select(x => x.isPlaying));
		two[0].Stop();
		// Sending Play through Sound_Effect makes source A busy again, so the next e.Play must use
		// source B.
		two[0].SendMessage("Play");
		e.Play();
		Assert.True(two[0].isPlaying && two[1].isPlaying);
		NoErrors();
	}

	[Fact]
	public void Chat_filter_finds_and_removes_the_listed_words()
	{
		String_Replace f = Obj("Chat").AddComponent<String_Replace>();
		Frames();
		Assert.True(f.Search_String("you idiot"));
		Assert.False(f.Search_String("hello"));
		// Each listed word is removed without its surrounding spaces.
		Assert.Equal("you  and !", f.Replace_String("you idiot and bitch!"));
	}

	[Fact]
	public void Ping_test_logs_123_46_and_the_empty_parts_do_nothing()
	{
		StringWriter log = new StringWriter();
		TextWriter old = Console.Out;
		// Console output is captured, and the finally block restores the writer even if a frame
		// throws.
		Console.SetOut(log);
		try
		{
			foreach (Type t in new[] { typeof(PingTest), typeof(MainActivity), typeof(TS) }) Obj(t.Name).AddComponent(t);
			Frames(3);
		}
		finally { Console.SetOut(old); }
		// Only PingTest is expected to write anything; MainActivity and TS print nothing.
		Assert.Equal("123.46" + Environment.NewLine, log.ToString());
		NoErrors();
	}

	[Fact]
	public void Worker_thread_waits_for_the_frames_and_quit_cannot_abort_it()
	{
		ThreadedComponent c = Obj("Worker").AddComponent<ThreadedComponent>();
		// Reads a private instance field of the component by reflection.
		Func<string, object> field = n => typeof(ThreadedComponent).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
		Thread t = (Thread)field("thread");
		Mutex loop = (Mutex)field("mainLoop");
		Frames(20);
		Assert.True(SpinWait.SpinUntil(() => t.ThreadState == ThreadState.WaitSleepJoin, 5000));
		Application.Quit();
		// Thread.Abort throws PlatformNotSupportedException on .NET Core, so the worker survives
		// the quit.
		Assert.Contains(Engine.errors, e => e.Contains("PlatformNotSupportedException"));
		Assert.True(t.IsAlive);
		// Abort is unsupported: the test ends the worker, whose next wait or release fails.
		loop.ReleaseMutex();
		loop.Dispose();
		// The five-second bound keeps a stuck worker from hanging the test run.
		Assert.True(t.Join(5000));
		Assert.Contains(Engine.errors, e => e.StartsWith("Unexpected Death: System.ObjectDisposedException"));
	}
}
