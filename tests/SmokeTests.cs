/*
 * Sends a popup its text and colour as messages and checks that its label shows both; after 250
 * more frames the popup is expected to have destroyed itself.
 */
using UnityEngine;
using Xunit;

public class SmokeTests : Scene
{
	[Fact]
	public void Short_notice_takes_text_by_message_and_removes_itself()
	{
		GameObject popup = Obj("Popup_information");
		Popup_Infomation info = popup.AddComponent<Popup_Infomation>();
		info.label = Label(popup, "Label");
		popup.SendMessage("Set_Label", "SKILL LEVEL UP");
		popup.SendMessage("Set_Color", Color.yellow);
		Frames(10);
		Assert.Equal("SKILL LEVEL UP", info.label.text);
		Assert.Equal(Color.yellow, info.label.color);
		Frames(250);
		Assert.True(popup == null);
		NoErrors();
	}
}
