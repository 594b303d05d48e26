/*
 * Leaves the current scene for a named one with an optional fade, loading prefab and Photon
 * disconnect.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveScene : MonoBehaviour {
	public GameObject loading_process;
	private bool key_flag = false;
	
	public virtual System.Collections.IEnumerator Move_Scene(string scene)
	{
		// Only the first call proceeds, because key_flag is never cleared.
		if(key_flag)
		{
			yield break;
		}
		key_flag = true;
		GameObject loading = GameObject.FindWithTag("FadeInOut");
		if(loading)
			loading.SendMessage("fadeOut");
		
		// Marks in PlayerPrefs that a scene change is under way.
		PlayerPrefs.SetInt("MOVE_SCENE_FLAG", 1);
		
		if(PhotonNetwork.connected)
			PhotonNetwork.Disconnect();
		
		// The two-second wait and the loading prefab both depend on loading_process being
		// assigned; without it, the load starts immediately.
		if(loading_process)
			yield return new WaitForSeconds(2);
		if(loading_process)
		{
			Instantiate(loading_process, Vector3.zero, transform.rotation);
		}
		AsyncOperation async = Application.LoadLevelAsync(scene);
		yield return async;
	}
}
