/*
 * Shows or hides the character HUDs and related UI from a single flag.
 */
using UnityEngine;

[System.Serializable]
public class HudToggle : MonoBehaviour {
	public virtual void CharacterHUD_SetOnOff(bool flag)
	{
		Debug.Log("+++++++++++++++++++++CharacterHUD_SetOnOff : " + flag);
		// Turning the HUD on is refused while the player is on a ragdoll layer.
		if(flag)
		{
			GameObject go = GameObject.FindWithTag("Player");
			if(go)
			{
				if(go.layer == LayerMask.NameToLayer("Ragdoll") || go.layer == LayerMask.NameToLayer("Ragdoll_No_Eat"))
				{
					return;
				}
			}
		}
		this.CharacterHUD_OnOff(flag);
		// The radar arrows, if present on this object, follow the flag.
		RadarArrows radarArrow = (RadarArrows)GetComponent(typeof(RadarArrows));
		if(radarArrow)
		{
			radarArrow.enabled = flag;
		}
		// These messages reach components on this same object; Set_GameUI_OnOff is handled by
		// GameUI_OnOff when it is attached.
		gameObject.SendMessage("Set_Enabled", flag, SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("Set_GameUI_OnOff", flag, SendMessageOptions.DontRequireReceiver);
		if(flag)
		{
			// On show, any joystick is reset.
			GameObject go = GameObject.FindWithTag("NGUI_JOYSTICK");
			if(go)
			{
				go.SendMessage("ResetJoystick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void CharacterHUD_OnOff(bool flag)
	{
		// Sets the flag directly on every active CharacterHUD found, so later OnGUI calls draw or
		// skip.
		CharacterHUD[] huds = Object.FindObjectsOfType(typeof(CharacterHUD)) as CharacterHUD[];
		int index = 0;
		int count = huds.Length;
		while(index < count)
		{
			huds[index].onOff_Flag = flag;
			++index;
		}
	}
}
