/*
 * Holds a character's hit points, spawning BloodEffect on each hit, clamping hp at zero and asking
 * the main camera for game over at zero.
 */
using UnityEngine;

[System.Serializable]
public class Characters_Status : MonoBehaviour {
	public float hp = 100;
	public float hpmax = 100;
	public GameObject BloodEffect;
	
	public virtual void Start()
	{
	}
	
	public virtual void Damage(float damage)
	{
		Instantiate(BloodEffect, this.transform.position, this.transform.rotation);
		
		hp -= damage;
		
		if(hp <= 0){
			hp = 0;
		}
	
		if(hp <= 0){
			// Every hit taken at zero hp sends the message again.
			Camera.main.SendMessage("Set_GameOver", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}
