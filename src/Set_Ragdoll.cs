/*
 * At Start, gives every Rigidbody under this object the Inspector mass, drag, angular drag and max
 * angular velocity, so all ragdoll parts share the same physics.
 */
using UnityEngine;

public class Set_Ragdoll : MonoBehaviour {

	public float mass = 1f;
	public float drag = 1f;
	public float angularDrag = 0.05f;
	public float maxAngularVelocity = 7f;

	// Use this for initialization
	void Start () {


		Set_Rigidbody ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void Set_Rigidbody () {
		Rigidbody[] _Rigidbody = GetComponentsInChildren<Rigidbody>();
		
		foreach (Rigidbody _child in _Rigidbody) {			
			_child.mass = mass;
			_child.drag = drag;
			_child.angularDrag = angularDrag;
			_child.maxAngularVelocity = maxAngularVelocity;
		}
	}
}
