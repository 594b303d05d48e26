using UnityEngine;

[System.Serializable]
public class Characters_Status : MonoBehaviour {
	public float hp; 
	public float hpmax;
	public GameObject BloodEffect;
	
	public Characters_Status () {
		hp = 100;
		hpmax = 100;
	}
	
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
	
		// hp is clamped at zero, and every further hit at zero sends Set_GameOver again.
		if(hp <= 0){
			Camera.main.SendMessage("Set_GameOver", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void Main () {
	
	}
}
