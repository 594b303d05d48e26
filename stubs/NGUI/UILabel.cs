// Stand-in for NGUI's UILabel (a text widget). Written from the scripts' calls: text, color, SetText.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public void SetText (string value)
	{
		text = value;
	}
}
