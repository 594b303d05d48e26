// Stand-in for the HUD root of NGUI's HUD Text add-on (HUDRoot). Written from the scripts' calls: the static go, set when it wakes.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	static public GameObject go;

	void Awake ()
	{
		go = gameObject;
	}
}
