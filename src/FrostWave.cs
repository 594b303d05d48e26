/*
 * A projectile that, once fired along its forward axis, damages player-tagged objects through its
 * parent. It removes itself when it hits a "BG" object or travels destroy_distance from where it
 * started. Set_Parent and Fire are private, so callers reach them by message. Without a parent,
 * hits on players do nothing.
 */
using UnityEngine;

public class FrostWave : MonoBehaviour 
{
	private Vector3 start_position;
	private GameObject parent;
	public float force = 100.0f;
	private float destroy_distance = 100.0f;

	// Use this for initialization
	void Start ()
	{
		// Recorded in Start so that the travel distance checked in Update is measured from the
		// spawn point.
		start_position = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Vector3.Distance(transform.position, start_position) >= destroy_distance)
			Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
		// The tag and layer are read from the root, so a hit on any child collider counts for the
		// whole character.
		if(other.transform.root.tag == "Player")
		{
			// Roots on the Ragdoll, Ragdoll_No_Eat or Player_1 layers take no damage.
			if(other.transform.root.gameObject.layer == LayerMask.NameToLayer("Ragdoll"))
				return;
			
			if(other.transform.root.gameObject.layer == LayerMask.NameToLayer("Ragdoll_No_Eat"))
				return;
			
			if(other.transform.root.gameObject.layer == LayerMask.NameToLayer("Player_1"))
				return;
						
			if(parent != null)
				parent.SendMessage("Send_Damage", other.transform.root.gameObject);
		}
		else if(other.transform.root.tag == "BG")
		{
			Destroy(gameObject);
		}
	}

	void Fire()
	{
		// Force is applied once, so the resulting speed depends on both force and the rigidbody's
		// mass.
		rigidbody.AddForce(transform.TransformDirection(Vector3.forward)*force);
	}

	void Set_Parent(GameObject _parent)
	{
		parent = _parent;
	}
}
