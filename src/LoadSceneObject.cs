/*
 * Spawns the named prefab as a Photon scene object at this transform. In the WolfOnline_Map_Lava
 * scene, spawning "Dragon High" also spawns CERBERUS unless a CERBERUS(Clone) already exists.
 */
using UnityEngine;

public class LoadSceneObject : MonoBehaviour 
{
	public string load_object_name;

	public void Create_SceneObject ()
	{
		PhotonNetwork.InstantiateSceneObject(load_object_name, transform.position, transform.rotation, 0, null);
		
		if(Application.loadedLevelName == "WolfOnline_Map_Lava" && load_object_name == "Dragon High")
		{
			// Looking up the clone name Unity gives instantiated objects keeps a second CERBERUS
			// from being made.
			GameObject cerberus_obj = GameObject.Find("CERBERUS(Clone)");
			if(cerberus_obj == null)
				PhotonNetwork.InstantiateSceneObject("CERBERUS", transform.position, transform.rotation, 0, null);
		}
	}

}
