/*
 * Map-select popup: each destination button passes a scene name to Check_MoveScene, which asks the
 * main camera to Move_Scene at most once. While the popup exists, Update hides the ad banner every
 * frame; Button_Close turns the HUD and banner back on and destroys the popup.
 */
using UnityEngine;

public class Popup_Map : MonoBehaviour {

	/// <summary>
	/// Set on the first accepted scene change and never cleared, so later presses are ignored while
	/// the load is pending.
	/// </summary>
	private bool move_scene_flag;

	// Use this for initialization
	void Start () {
	
	}
	

	// Update is called once per frame
	void Update () {

		// Hiding the banner on every frame keeps it off for as long as the popup exists.
		if(Admob.bannerView != null)
		{
			Admob.bannerView.Hide();
		}
		
		
	}

	public void Button_Close()
	{

		Camera.main.SendMessage("CharacterHUD_SetOnOff",true,SendMessageOptions.RequireReceiver);
		
		if(Admob.bannerView != null)
		{
			Admob.bannerView.Show();
		}

		DestroyImmediate(transform.gameObject);
	}

	public void Button_Snowstorm()
	{
		Check_MoveScene("WolfOnline_Map_Snow");
	}


	public void Button_Arcane_River()
	{
		Check_MoveScene("WolfOnline_Map_Fish");

	}

	public void Button_Wildland()
	{
		Check_MoveScene("WolfOnline_Map_Wild");

	}

	public void Button_Combat_Field()
	{
		Check_MoveScene("WolfOnline_Map_Field");

	}

	public void Button_Stone_Mountain()
	{
		Check_MoveScene("WolfOnline_Map_Mountain");

	}

	public void Button_Stone_Dragon_Lava()
	{
		Check_MoveScene("WolfOnline_Map_Lava");

	}

	public void Button_Wildland_Guadian()
	{
		Check_MoveScene("WolfOnline_Map_Wild_Guardian");
	}

	public void Button_Home()
	{
		Check_MoveScene("WolfOnline_Main");
	}

	public void Button_Stone_Mountain_Guardian()
	{
		Check_MoveScene("WolfOnline_Map_Mountain_Guardian");
	}

	public void Button_Snow_Guardian()
	{
		Check_MoveScene("WolfOnline_Map_Snow_Guardian");
	}


	void Check_MoveScene(string scene)
	{
		if(move_scene_flag)return;

		// Picking the scene that is already loaded does nothing and leaves the flag clear, so
		// another map can still be chosen.
		if(Application.loadedLevelName != scene)
		{
			move_scene_flag = true;
			Camera.main.SendMessage("Move_Scene",scene,SendMessageOptions.RequireReceiver);
		}
	}

	public void Button_HellGate()
	{
		Check_MoveScene("WolfOnline_Map_Hell");
	}

}
