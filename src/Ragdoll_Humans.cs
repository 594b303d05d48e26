/*
 * Times out a human ragdoll and dissolves it away, unless the Player is eating or holding it.
 * Update waits time_destroy_max seconds from Start or the last Set_Time_Destroy.
 * Init_Start_Destroy then moves it to the Ragdoll_No_Eat layer and enables the dissolve, and the
 * root object is destroyed once any dissolve reaches 0.9. Start_Destroy does the same and also
 * sends heal to the Player's Set_HP.
 */
using UnityEngine;
using System;

[Serializable]
public class Ragdoll_Humans : MonoBehaviour
{
	public float heal = 10;
	public float time_destroy_max = 30;
	private float time_destroy_start;
	
	public float distance_destroy = 30;
	private Transform player;
	
	public _ExtraShaders_Dissolve[] dissolve;
	
	private bool destroy_flag;
	
	public bool dontDestroy;
	
	private ThirdPersonController player_controller;
	
	
	public virtual void Start ()
	{
		Set_ExtraShaders_Dissolve(false);
		
		time_destroy_start = Time.time;
		
		player = GameObject.FindWithTag("Player").GetComponent(typeof(Transform)) as Transform;
		player_controller = player.GetComponent(typeof(ThirdPersonController)) as ThirdPersonController;
	}
	
	public virtual void Update ()
	{
		if(destroy_flag)
		{
			if(Get_ExtraShaders_Dissolve())
				Destroy(transform.root.gameObject);
		}
		else
		{
			if(dontDestroy)
				return;
			
			// For example, started at 10 s with a max of 30, dissolving begins on the first frame
			// at or after 40 s in which the Player is neither eating nor holding this ragdoll.
			if(time_destroy_start+time_destroy_max <= Time.time 
				&& player_controller._characterState != CharacterState.Eating
				&& player_controller.catch_animal != gameObject)
			{
				Init_Start_Destroy();
			}
		}
	}
	
	public virtual void Init_Start_Destroy()
	{
		gameObject.layer = LayerMask.NameToLayer("Ragdoll_No_Eat");
		Set_ExtraShaders_Dissolve(true);
		
		destroy_flag = true;
	}
	
	public virtual void Start_Destroy()
    {
		Init_Start_Destroy();
		GameObject.FindWithTag("Player").SendMessage("Set_HP", heal, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Set_ExtraShaders_Dissolve(bool flag)
	{
		for(int i=0; i<dissolve.Length; i++)
			dissolve[i].enabled = flag;
	}
	
	public virtual bool Get_ExtraShaders_Dissolve()
	{
		if(dissolve.Length == 0)
			return true;
		
		for(int i=0; i<dissolve.Length; i++)
			if(dissolve[i].m_fTime >= 0.9f)
				return true;
				
		return false;
	}
	
	public virtual void Set_Time_Destroy()
	{
		time_destroy_start = Time.time;
	}
}
