/*
 * Computes the summed level cost of the four levels set on the component and logs it once at
 * Start. It uses the same LevelUP sum as HackCheck, but reads no saved data and never sets
 * hack_flag.
 */
using UnityEngine;

public partial class HackTest : MonoBehaviour
{
	public int Attack_Level;
	public int Defence_Level;
	public int Speed_Level;
	public int Strngth_Level;
	
	public float need_point;
	public bool hack_flag;
	public float heck_point = 30000000;
	
	// Use this for initialization
	void Start ()
	{
		Check_Hack();
	}
	
	public void Check_Hack()
	{
		need_point = LevelUP(0, Attack_Level);
		need_point += LevelUP(1, Defence_Level);
		need_point += LevelUP(2, Speed_Level);
		need_point += LevelUP(3, Strngth_Level);
		
		Debug.Log("need_point: " + need_point);
	}
	
	float LevelUP(int type, int level)
	{
		float i_NeedPoint = 0;
		for(int i=1;i<level+1;i++)
		{
			i_NeedPoint += Level_NeedPoint(type, i);
		}
		return i_NeedPoint;
	}
}
