/*
 * Drives the wolf selection screen: which of three bloodlines is shown and which role is focused,
 * all stored through EncryptedPlayerPrefs. Start fills the prefs keys before any read or write,
 * and on a first visit picks a random bloodline that Set_Blood then shows. Each Select_ method
 * saves WOLF_BLOOD and a layer name and toggles models and sprites. The role buttons store an
 * index per bloodline under WOLF_SELECTE_ followed by the bloodline number. Button_Ok goes to the
 * tutorial on a first visit, otherwise to that bloodline's map.
 */
using UnityEngine;
using System;

[Serializable]
public class WolfOnline_Select_Wolf : MonoBehaviour
{
	public GameObject[] wolf;
	public GameObject[] sprite_Blood;
	public GameObject[] Sprite_Select_Focus;

	
	private int first_flag;
	private bool move_flag;
	
	
	
	public virtual void Start()
	{
		// The key array is set here, ahead of every GetInt and SetInt call below.
		EncryptedPlayerPrefs.keys = new string[21];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_01";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_02";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_03";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_04";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_05";
		
		EncryptedPlayerPrefs.keys[5] = "KEY_PLACEHOLDER_06";
		EncryptedPlayerPrefs.keys[6] = "KEY_PLACEHOLDER_07";
		EncryptedPlayerPrefs.keys[7] = "KEY_PLACEHOLDER_08";
		EncryptedPlayerPrefs.keys[8] = "KEY_PLACEHOLDER_09";
		EncryptedPlayerPrefs.keys[9] = "KEY_PLACEHOLDER_10";
		
		EncryptedPlayerPrefs.keys[10] = "KEY_PLACEHOLDER_11";
		EncryptedPlayerPrefs.keys[11] = "KEY_PLACEHOLDER_12";
		EncryptedPlayerPrefs.keys[12] = "KEY_PLACEHOLDER_13";
		EncryptedPlayerPrefs.keys[13] = "KEY_PLACEHOLDER_14";
		EncryptedPlayerPrefs.keys[14] = "KEY_PLACEHOLDER_15";
		EncryptedPlayerPrefs.keys[15] = "KEY_PLACEHOLDER_16";
		EncryptedPlayerPrefs.keys[16] = "KEY_PLACEHOLDER_17";
		EncryptedPlayerPrefs.keys[17] = "KEY_PLACEHOLDER_18";
		EncryptedPlayerPrefs.keys[18] = "KEY_PLACEHOLDER_19";
		EncryptedPlayerPrefs.keys[19] = "KEY_PLACEHOLDER_20";
		EncryptedPlayerPrefs.keys[20] = "KEY_PLACEHOLDER_21";
		
		// A value of 0 counts as a first visit. It draws a random bloodline from 0 to 2, since
		// Range's upper bound is exclusive.
		first_flag = EncryptedPlayerPrefs.GetInt("WOLFONLINE_SELECT_WOLF_FIRST_FLAG");
		if(first_flag == 0)
			EncryptedPlayerPrefs.SetInt("WOLF_BLOOD", UnityEngine.Random.Range(0, 3));
		
		Set_Blood();
	}
	
	public virtual void Set_Blood()
	{
		int blood = EncryptedPlayerPrefs.GetInt("WOLF_BLOOD");
		
		// A value other than 0, 1 or 2 shows no model, but Set_Select_Wolf still runs.
		if(blood == 0)
			Select_Mountain_Wolf();
		else if(blood == 1)
			Select_Snow_Wolf();
		else if(blood == 2)
			Select_Wild_Wolf();
		
		Set_Select_Wolf();		
	}
	
	public virtual void Select_Mountain_Wolf()
	{
		EncryptedPlayerPrefs.SetInt("WOLF_BLOOD", 0);
		EncryptedPlayerPrefs.SetString("USER_WOLF_LAYER", "Player");
		
		wolf[0].SetActive(true);
		wolf[1].SetActive(false);
		wolf[2].SetActive(false);
		
		// Sprites 0 to 2 match the chosen bloodline one to one. Among 3 to 5, one is hidden per
		// bloodline: Mountain hides 3, Snow hides 4 and Wild hides 5.
		sprite_Blood[0].SetActive(true);
		sprite_Blood[1].SetActive(false);
		sprite_Blood[2].SetActive(false);
		sprite_Blood[3].SetActive(false);
		sprite_Blood[4].SetActive(true);
		sprite_Blood[5].SetActive(true);
		
		Set_Select_Wolf();
	}
	
	public virtual void Select_Snow_Wolf()
	{
		EncryptedPlayerPrefs.SetInt("WOLF_BLOOD", 1);
		EncryptedPlayerPrefs.SetString("USER_WOLF_LAYER", "Player_1");
		
		wolf[0].SetActive(false);
		wolf[1].SetActive(true);
		wolf[2].SetActive(false);
		
		sprite_Blood[0].SetActive(false);
		sprite_Blood[1].SetActive(true);
		sprite_Blood[2].SetActive(false);
		sprite_Blood[3].SetActive(true);
		sprite_Blood[4].SetActive(false);
		sprite_Blood[5].SetActive(true);
		
		Set_Select_Wolf();
	}
	
	public virtual void Select_Wild_Wolf()
	{
		EncryptedPlayerPrefs.SetInt("WOLF_BLOOD", 2);
		EncryptedPlayerPrefs.SetString("USER_WOLF_LAYER", "Player_2");
		
		wolf[0].SetActive(false);
		wolf[1].SetActive(false);
		wolf[2].SetActive(true);
		
		sprite_Blood[0].SetActive(false);
		sprite_Blood[1].SetActive(false);
		sprite_Blood[2].SetActive(true);
		sprite_Blood[3].SetActive(true);
		sprite_Blood[4].SetActive(true);
		sprite_Blood[5].SetActive(false);
		
		Set_Select_Wolf();
	}
	
	public virtual void Set_Select_Wolf()
	{		
		// For example, WOLF_BLOOD 1 reads key WOLF_SELECTE_1. The stored role, 0 to 3 from the
		// buttons, indexes Sprite_Select_Focus, so all four buttons need at least four entries.
		int role = 
			EncryptedPlayerPrefs.GetInt("WOLF_SELECTE_" + 
			EncryptedPlayerPrefs.GetInt("WOLF_BLOOD")
			);
		
		
		
			
		// All focus sprites are cleared first, so only the chosen role stays lit.
		for(int i=0; i<Sprite_Select_Focus.Length; i++)
			Sprite_Select_Focus[i].SetActive(false);
		
		Sprite_Select_Focus[role].SetActive(true);
	}
	
	public virtual void Button_Wolf_Select_0()
	{
		// The role is saved per bloodline, so each bloodline keeps its own choice.
		EncryptedPlayerPrefs.SetInt("WOLF_SELECTE_" + 
			EncryptedPlayerPrefs.GetInt("WOLF_BLOOD")
			, 0);
		
		Set_Select_Wolf();
	}
	
	public virtual void Button_Wolf_Select_1()
	{
		EncryptedPlayerPrefs.SetInt("WOLF_SELECTE_" + 
			EncryptedPlayerPrefs.GetInt("WOLF_BLOOD")
			, 1);
		
		Set_Select_Wolf();
	}
	
	public virtual void Button_Wolf_Select_2()
	{
		EncryptedPlayerPrefs.SetInt("WOLF_SELECTE_" + 
			EncryptedPlayerPrefs.GetInt("WOLF_BLOOD")
			, 2);
		
		Set_Select_Wolf();
	}
	
	public virtual void Button_Wolf_Select_3()
	{
		EncryptedPlayerPrefs.SetInt("WOLF_SELECTE_" + 
			EncryptedPlayerPrefs.GetInt("WOLF_BLOOD")
			, 3);
		
		Set_Select_Wolf();
	}
	
	public virtual void Update()
	{
		
	}
	
	public virtual void Button_Back()
	{
		Camera.main.SendMessage("Move_Scene", "WolfOnline_Main", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Button_Ok()
	{
		// move_flag lets only the first press start a scene change.
		if(move_flag)
			return;
		
		move_flag = true;
		
		// An empty or null USER_ID becomes Unnamed before leaving this screen.
		if(EncryptedPlayerPrefs.GetString("USER_ID") == "" || EncryptedPlayerPrefs.GetString("USER_ID") == null)
			EncryptedPlayerPrefs.SetString("USER_ID", "Unnamed");
		
		if(first_flag == 0)
			Camera.main.SendMessage("Move_Scene", "WolfOnline_Tutorial", SendMessageOptions.DontRequireReceiver);
		else
		{
			int blood = EncryptedPlayerPrefs.GetInt("WOLF_BLOOD");
			
			// Mountain is the map for any bloodline value outside 0 to 2.
			string move_map = "WolfOnline_Map_Mountain";
			if(blood == 0)
				move_map = "WolfOnline_Map_Mountain";
			else if (blood == 1)
				move_map = "WolfOnline_Map_Snow";
			else if (blood == 2)
				move_map = "WolfOnline_Map_Wild";	
			
			Camera.main.SendMessage("Move_Scene", move_map, SendMessageOptions.DontRequireReceiver);
		}
	}
}
