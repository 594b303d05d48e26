/*
 * Cycles through loading_Texture frames, centred over an optional full-screen fade texture.
 */
using UnityEngine;

[System.Serializable]
public class Loading : MonoBehaviour {
	public Texture2D[] loading_Texture;
	public Texture2D fadeOutTexture;
	private int loading_count = 0;
	private bool loading_flag = false;
	
	public virtual void Start()
	{
		transform.position = new Vector3(0.5f, 0.5f, 11);
		Loading_Scene();
	}
	
	public virtual void OnGUI()
	{
		// With an empty array nothing is drawn.
		if(loading_Texture.Length <= 0)
			return;
		// A lower depth is drawn on top, so this covers other GUI.
		GUI.depth = -100;
		if(fadeOutTexture)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
		// Example: a 128 by 64 frame on an 800 by 600 screen is drawn at (336, 268).
		GUI.DrawTexture(new Rect((Screen.width / 2) - (loading_Texture[loading_count].width / 2), (Screen.height / 2) - (loading_Texture[loading_count].height / 2), loading_Texture[loading_count].width, loading_Texture[loading_count].height), loading_Texture[loading_count]);
		// The frame advances on each OnGUI call, which can happen several times per frame.
		loading_count++;
		if(loading_count >= loading_Texture.Length)
			loading_count = 0; 
	}
	
	/// <summary>
	/// Both methods are empty, so calling them has no effect.
	/// </summary>
	public virtual void Loading_Scene()
	{
	}
	
	public virtual void Move_Scene(string scene)
	{
	}
}
