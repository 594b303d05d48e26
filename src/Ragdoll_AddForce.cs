/*
 * Gives a spawned ragdoll one push at start, only on the client that owns its PhotonView. The
 * force is applied to the first Rigidbody found in this object or its children.
 */
using UnityEngine;
using System;

[Serializable]
public class Ragdoll_AddForce : MonoBehaviour
{
	public bool fish_flag;
	
	private PhotonView _PhotonView;
	
	public virtual void Start ()
	{
		_PhotonView = GetComponent(typeof(PhotonView)) as PhotonView;
		
		if(_PhotonView.isMine)
			AddForce();
	}
	
	public virtual void AddForce()
	{
		Vector3 force = Vector3.zero;
		
		int ragdoll_type = UnityEngine.Random.Range(0, 3);
		
		if(fish_flag)
			ragdoll_type = 3;
			
		ragdoll_type = 1;
		
		// Type 0 pushes backward at 8000. Type 1 pushes up and forward at 5000 each, about 7071 in
		// total. Any other type pushes straight up at 5000, all in local directions turned to
		// world space.
		if(ragdoll_type == 0)
			force = transform.TransformDirection(Vector3.forward) * -8000;
		else if(ragdoll_type == 1)
			force = transform.TransformDirection(Vector3.up) * 5000 + transform.TransformDirection(Vector3.forward) * 5000;
		else
			force = transform.TransformDirection(Vector3.up) * 5000;
		
		Rigidbody rigidbody = GetComponentInChildren(typeof(Rigidbody)) as Rigidbody;
		
		if(rigidbody)
			rigidbody.AddForce(force);
	}
}
