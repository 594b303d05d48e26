/*
 * After a two-second wait, spawns the particle prefab at this object's position and rotation every
 * load_time seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadParticle : MonoBehaviour {
	public GameObject particle;
	private bool load_flag = false;
	private float load_time = 1.3f;
	private float create_time;
	
	public virtual System.Collections.IEnumerator Start()
	{
		create_time = Time.time;
		yield return new WaitForSeconds(2);
		load_flag = true;
	}
	
	public virtual void Update()
	{
		if(!load_flag)
		{
			return;
		}
		// create_time is set before the wait, so the first spawn comes as soon as the wait ends,
		// because 2 s is already past 1.3 s.
		if(Time.time >= (create_time + load_time))
		{
			Instantiate(particle, transform.position, transform.rotation);
			create_time = Time.time;
		}
	}
}
