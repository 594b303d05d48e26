/*
 * When the fish's trigger touches the object named WaterBlue, spawns the particle prefab at the
 * fish's x and z with y fixed at 0.8. Start stops its layer colliding with Ragdoll.
 */
using UnityEngine;
using System;

[Serializable]
public class Ragdoll_Fish : MonoBehaviour
{
	public GameObject particle;
	
	public virtual void Start()
	{
		Physics.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Ragdoll"));
	}
	
	public virtual void Update()
	{
		
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "WaterBlue")
		{
			Vector3 tempPos = transform.position;
			
			tempPos.y = 0.8f;
			Instantiate(particle, tempPos, Quaternion.identity);
		}
	}
	
	
}
