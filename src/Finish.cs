/*
 * Decides the mission result when the OurWolf-tagged object enters this trigger, based on its
 * distance to the player. If the player is already closer than distance, the mission succeeds at
 * once. Otherwise a timer starts, and Update reports success if the player comes within range, or
 * game over once delay_time has passed.
 */
using UnityEngine;

[System.Serializable]
public class Finish : MonoBehaviour {
	private Transform target_0;
	private Transform target_1;
	public float distance = 13;
	private bool finish_flag = false;
	public float delay_time = 10;
	private float finish_time;
	
	public virtual void Start()
	{
		// Both tagged objects must exist at start, or these lookups throw.
		target_0 = (Transform)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Transform));
		target_1 = (Transform)GameObject.FindGameObjectWithTag("OurWolf").GetComponent(typeof(Transform));
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.transform.root.gameObject.tag == "OurWolf")
		{
			if(distance <= Distance())
			{
				finish_flag = true;
				finish_time = Time.time;
			}
			else{
				Camera.main.SendMessage("Mission_Accomplished", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void Update()
	{
		if(!finish_flag)
		{
			return;
		}
		if(distance > Distance())
		{
			Camera.main.SendMessage("Mission_Accomplished", SendMessageOptions.DontRequireReceiver);
			finish_flag = false;
		}
		else if(Time.time > finish_time + delay_time && distance < Distance()){
			Camera.main.SendMessage("Set_GameOver", true, SendMessageOptions.DontRequireReceiver);
			finish_flag = false;
		}
	}
	
	public virtual float Distance()
	{
		return (target_0.position - target_1.position).magnitude;
	}
}
