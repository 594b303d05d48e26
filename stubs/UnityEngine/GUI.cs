// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Nothing is rendered: each call is
// recorded in Engine.gui (what was drawn, with its Rect); a button reports a click once for a text the
// host clicked (Engine.Click); toggles and sliders return their value. Written from the scripts' calls.
namespace UnityEngine
{
	public static class GUI
	{
		public static int depth;

		internal static void Record(string kind, string text, Rect rect)
		{
			Engine.gui.Add(new GuiCall { kind = kind, text = text, rect = rect });
		}

		public static bool Button(Rect position, string text)
		{
			Record("Button", text, position);
			return Engine.TakeClick(text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("DrawTexture", image == null ? null : image.name, position);
		}

		public static void BeginGroup(Rect position) { Record("BeginGroup", null, position); }
		public static void EndGroup() { Record("EndGroup", null, new Rect()); }
	}

	public static class GUILayout
	{
		public static bool Button(string text)
		{
			GUI.Record("Button", text, new Rect());
			return Engine.TakeClick(text);
		}

		public static void Label(string text) { GUI.Record("Label", text, new Rect()); }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }

		public static bool Toggle(bool value, string text)
		{
			GUI.Record("Toggle", text, new Rect());
			return Engine.TakeClick(text) ? !value : value;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			GUI.Record("Slider", value.ToString(), new Rect());
			return value;
		}
	}
}
