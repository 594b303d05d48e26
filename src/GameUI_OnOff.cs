/*
 * Caches the object named GameUI on Awake and activates or deactivates it on request.
 */
using UnityEngine;

[System.Serializable]
public class GameUI_OnOff : MonoBehaviour {
	private GameObject gameUI;
	
	public virtual void Awake()
	{
		gameUI = GameObject.Find("GameUI");
	}
	
	public virtual void Set_GameUI_OnOff(bool flag)
	{
		Debug.Log("+++++++++++Set_GameUI_OnOff : " + flag);
		// Throws if no GameUI object existed at Awake.
		gameUI.SetActive(flag);
	}
}
