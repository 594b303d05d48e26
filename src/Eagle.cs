/*
 * A hunt target that dies from any amount of damage, reporting its type, notifying the player and
 * leaving a ragdoll in its place.
 */
using UnityEngine;

[System.Serializable]
public class Eagle : MonoBehaviour {
	public int type = 0;
	private bool death_flag = false;
	public GameObject ragdoll;
	private GameObject player;
	
	public virtual void Start()
	{
		player = GameObject.FindWithTag("Player");
	}
	
	public virtual void Damage(int _damage)
	{
		Debug.Log("Damage: " + _damage);
		Death();
	}
	
	public virtual void Death()
	{
		// Guards against a second report, since Destroy takes effect only at the end of the frame.
		if(death_flag)
		{
			return;
		}
		death_flag = true;
		if(GameObject.Find("Info"))
		{
			// Find is called twice; the second call does the sending.
			GameObject.Find("Info").SendMessage("Hunt", type, SendMessageOptions.DontRequireReceiver);
		}
		if(player)
		{
			player.SendMessage("_TriggerExit", SendMessageOptions.DontRequireReceiver);
		}
		Instantiate(ragdoll, transform.position, transform.rotation);
		Destroy(this.gameObject);
	}
}
