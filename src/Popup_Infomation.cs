using UnityEngine;

/// <summary>
/// Short notice that removes itself after destroy_time seconds; text and colour are set by
/// SendMessage from the creator.
/// </summary>
public class Popup_Infomation : MonoBehaviour {

	private float check_time;
	public UILabel label;
	public float destroy_time = 5;

	// Use this for initialization
	void Start () {
	
	}

	void Set_Color(Color _color)
	{
		label.color = _color;
	}

	void Set_Label(string _text)
	{
		label.text = _text;
	}
	
	// Update is called once per frame
	void Update () {

		// Counts scaled frame time, so a paused timeScale keeps the notice on screen.
		check_time += Time.deltaTime;
		if(check_time >= destroy_time)
		{
			DestroyImmediate(this.gameObject);
		}
	}
}
