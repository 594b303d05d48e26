/*
 * Checks the locally saved stat levels against a point limit, and sets hack_flag plus a saved PASS
 * value when the total reaches it. Start installs the key list for EncryptedPlayerPrefs, so
 * Check_Hack must run after Start. The total comes from LevelUP, which adds Level_NeedPoint for
 * every level from 1 up to the saved level of each of the four stats.
 */
using UnityEngine;

public partial class HackCheck : MonoBehaviour
{
	public int Attack_Level;
	public int Defence_Level;
	public int Speed_Level;
	public int Strngth_Level;
	public float need_point;
	public bool	hack_flag;
	public float heck_point = 30000000;

	
	// Use this for initialization
	void Start ()
	{
		EncryptedPlayerPrefs.keys = new string[] {
			"KEY_PLACEHOLDER_01",
			"KEY_PLACEHOLDER_02",
			"KEY_PLACEHOLDER_03",
			"KEY_PLACEHOLDER_04",
			"KEY_PLACEHOLDER_05",
			"KEY_PLACEHOLDER_06",
			"KEY_PLACEHOLDER_07",
			"KEY_PLACEHOLDER_08",
			"KEY_PLACEHOLDER_09",
			"KEY_PLACEHOLDER_10",
			"KEY_PLACEHOLDER_11",
			"KEY_PLACEHOLDER_12",
			"KEY_PLACEHOLDER_13",
			"KEY_PLACEHOLDER_14",
			"KEY_PLACEHOLDER_15",
			"KEY_PLACEHOLDER_16",
			"KEY_PLACEHOLDER_17",
			"KEY_PLACEHOLDER_18",
			"KEY_PLACEHOLDER_19",
			"KEY_PLACEHOLDER_20",
			"KEY_PLACEHOLDER_21"
		};
	}
	
	public void Check_Hack()
	{
		int pay_flag = EncryptedPlayerPrefs.GetInt("EFFECT_WOLF_FIRE");
		Debug.Log("pay_flag: " + pay_flag);
		// A saved EFFECT_WOLF_FIRE of 2 skips the whole check.
		if(pay_flag == 2)
			return;
		
		Attack_Level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_0");
		Defence_Level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_1");
		Speed_Level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_2");
		Strngth_Level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_3");
		
		Debug.Log("Attack_Level: " + Attack_Level);
		Debug.Log("Defence_Level: " + Defence_Level);	
		Debug.Log("Speed_Level: " + Speed_Level);	
		Debug.Log("Strngth_Level: " + Strngth_Level);
			
		
		need_point = LevelUP(0, Attack_Level);
		need_point += LevelUP(1, Defence_Level);
		need_point += LevelUP(2, Speed_Level);
		need_point += LevelUP(3, Strngth_Level);
		
		Debug.Log("need_point: " + need_point);
		
		float heck_point_temp = EncryptedPlayerPrefs.GetFloat("HACK_POINT");
		Debug.Log("heck_point_temp: " + heck_point_temp);	
		
		
		// A stored HACK_POINT replaces the limit only when it is above 10,000,000. A missing or
		// smaller value leaves heck_point at its field value, which is 30,000,000 unless set in
		// the Inspector.
		if(heck_point_temp > 10000000)
			heck_point = heck_point_temp;
		
		Debug.Log("heck_point: " + heck_point);	
		
		// A total exactly equal to the limit also counts as reaching it.
		if(need_point >= heck_point)
		{
			Debug.Log("Start Data Init=================");
			hack_flag = true;
			
			EncryptedPlayerPrefs.SetInt("PASS",1);
		}
	}
	
	float LevelUP(int type, int level)
	{
		float i_NeedPoint = 0;
		// A level of 0 or below yields 0. Level 3 adds Level_NeedPoint for levels 1, 2 and 3.
		for(int i=1;i<level+1;i++)
		{
			i_NeedPoint += Level_NeedPoint(type, i);
		}
		return i_NeedPoint;
	}

		
}
