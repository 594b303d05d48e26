/*
 * When an object whose root is tagged Player leaves this trigger, records mission progress in
 * PlayerPrefs and asks the camera to move to the snow scene.
 */
using UnityEngine;

[System.Serializable]
public class Cube : MonoBehaviour {
	public virtual void OnTriggerExit(Collider other)
	{
		if(other.transform.root.tag == "Player")
		{
			PlayerPrefs.SetInt("PLAY_MISSION", 1);
			// Other GAME_TYPE values write neither key.
			if(PlayerPrefs.GetInt("GAME_TYPE") == 1)
			{
				PlayerPrefs.SetInt("OPEN_MISSION", 1);
			}
			else if(PlayerPrefs.GetInt("GAME_TYPE") == 0){
				PlayerPrefs.SetInt("MISSION", 1);
			}
			Camera.mainCamera.SendMessage("Move_Scene", "Life Of Black Tiger Scene Snow", SendMessageOptions.DontRequireReceiver);
		}
	}
}
