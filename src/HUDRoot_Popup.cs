using UnityEngine;

/// <summary>
/// The root popups are added under, like NGUI's HUDRoot.
/// </summary>
public class HUDRoot_Popup : MonoBehaviour {

	static public GameObject go;

	void Awake () { go = gameObject; }
}
