/*
 * Opens one popup prefab at a time under the popup HUD root. Before adding it, the code turns off
 * the player's attack, resets the joystick, hides the character HUD and hides the ad banner if one
 * exists.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
	public void Create_Map()
	{
		Create_Popup("Popup_Map");
	}

	public void Create_Info()
	{
		Create_Popup("Popup_Info");
	}
	
	public void Create_Notice()
	{
		Create_Popup("Popup_Notice");
	}

	void Create_Popup(string popup)
	{
		// A popup is found by a tag equal to its resource name, so a second request for an already
		// open popup is ignored.
		GameObject popup_obj = GameObject.FindWithTag(popup);
		if(popup_obj)
			return;
		
		GameObject player = GameObject.FindWithTag("Player");
		// No popup is opened when no object is tagged Player.
		if(player == null)
			return;
		
		player.SendMessage("AttackOFF", SendMessageOptions.DontRequireReceiver);
		
		GameObject info_view = Instantiate(Resources.Load(popup), Vector3.zero, Quaternion.identity) as GameObject;
		NGUITools.AddChild_NoCreateObject(HUDRoot_Popup.go, info_view);
		
		UIJoystick joystick = GameObject.FindWithTag("NGUI_JOYSTICK").GetComponent<UIJoystick>();
		joystick.ResetJoystick();
		
		Camera.main.SendMessage("CharacterHUD_SetOnOff", false, SendMessageOptions.DontRequireReceiver);
		
		if(Admob.bannerView != null)
			Admob.bannerView.Hide();
	}
}
