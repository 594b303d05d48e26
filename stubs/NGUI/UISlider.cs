// Stand-in for NGUI's UISlider (a progress bar). Written from the scripts' calls: value, kept between 0 and 1 as NGUI does.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}
