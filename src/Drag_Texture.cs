using UnityEngine;

[System.Serializable]
public class Drag_Texture : MonoBehaviour {
	public bool check_screen_width = false;
	public virtual void Start()
	{
		Rect rect;
		if(check_screen_width == true)
		{
			int width = Screen.width;
			rect = guiTexture.pixelInset;
			rect.width = width;
			guiTexture.pixelInset = rect;
			// Centers a full-width inset; integer division drops the odd pixel.
			int x = (-(Screen.width) / 2);
			rect = guiTexture.pixelInset;
			rect.x = x;
			guiTexture.pixelInset = rect;
		}
		else
		{
			// Widths are authored for a 480-wide screen, e.g. 100 px at 960 wide becomes 200 px,
			// then x = -100 centers it.
			float width = (guiTexture.pixelInset.width * (Screen.width / 480f));
			rect = guiTexture.pixelInset;
			rect.width = width;
			guiTexture.pixelInset = rect;
			float x = (-(guiTexture.pixelInset.width) / 2f);
			rect = guiTexture.pixelInset;
			rect.x = x;
			guiTexture.pixelInset = rect;
		}
		// Height and y scale from a 320-high reference in the same way.
		float height = (guiTexture.pixelInset.height * (Screen.height / 320f));
		rect = guiTexture.pixelInset;
		rect.height = height;
		guiTexture.pixelInset = rect;
		float y = (guiTexture.pixelInset.y * (Screen.height / 320f));
		rect = guiTexture.pixelInset;
		rect.y = y;
		guiTexture.pixelInset = rect;
	}
}
