/*
 * On the master client only, rebuilds the shared static users_info list of player and wolf objects
 * every search_time seconds once the room is joined. FixedUpdate first polls Check_Start_Flag
 * until the Joined state appears, then calls Set_Player for three tags to fill a fresh list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Player_Info : MonoBehaviour
{
	public float search_time = 1;
	private float check_time;
		
	[System.NonSerialized]
	public static List<GameObject> users_info = new List<GameObject>();	
	
	private bool start_flag;
	
	public virtual void Start()
	{
	
	}
	
	public virtual void FixedUpdate()
	{
		if(!PhotonNetwork.isMasterClient)
			return;
		
		if(!start_flag)
			Check_Start_Flag();
		else
		{
		
			check_time += Time.deltaTime;
			
			if(check_time < search_time)
				return;
			
			check_time = 0;
			
			
			// A new list replaces the old one, so objects that are gone since the last scan drop
			// out.
			users_info = new List<GameObject>();
			
			Set_Player("Player");
			Set_Player("OurWolf");
			Set_Player("EnemyWolf");
		}
	}
	
	public virtual void Set_Player(string tag_name)
	{
		GameObject [] users = GameObject.FindGameObjectsWithTag(tag_name);

		foreach(GameObject user in users)
		{
			// Bodies on the Ragdoll layer are not counted.
			if(user.layer == LayerMask.NameToLayer("Ragdoll"))
				continue;
				
			if(!users_info.Contains(user))
    			users_info.Add(user);
		}	
	}
	
	public virtual void Check_Start_Flag()
	{
		if(PhotonNetwork.connectionStateDetailed.ToString() == "Joined")
		{
			start_flag = true;
			// Priming check_time to search_time makes the first scan run on the next FixedUpdate
			// instead of a full interval later.
			check_time = search_time;
		}
	}
}
