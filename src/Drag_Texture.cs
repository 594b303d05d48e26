/*
 * Once at start, rescales this object's GUITexture pixel inset from a 480 by 320 layout to the
 * current screen.
 */
using UnityEngine;

[System.Serializable]
public class Drag_Texture : MonoBehaviour {
	public bool check_screen_width = false;
	public virtual void Start()
	{
		Rect rect;
		// The inset is re-read after every write because the property returns a copy of the Rect.
		if(check_screen_width == true)
		{
			rect = guiTexture.pixelInset;
			rect.width = Screen.width;
			guiTexture.pixelInset = rect;
			rect = guiTexture.pixelInset;
			// Integer division, so an odd width such as 801 gives x = -400.
			rect.x = -Screen.width / 2;
			guiTexture.pixelInset = rect;
		}
		else
		{
			rect = guiTexture.pixelInset;
			// Example: width 100 on a 960-wide screen becomes 200, and x becomes -100, which
			// centres it.
			rect.width = rect.width * (Screen.width / 480f);
			guiTexture.pixelInset = rect;
			rect = guiTexture.pixelInset;
			rect.x = -rect.width / 2f;
			guiTexture.pixelInset = rect;
		}
		rect = guiTexture.pixelInset;
		// Height and y are scaled by Screen.height / 320 in both branches.
		rect.height = rect.height * (Screen.height / 320f);
		guiTexture.pixelInset = rect;
		rect = guiTexture.pixelInset;
		rect.y = rect.y * (Screen.height / 320f);
		guiTexture.pixelInset = rect;
	}
}
