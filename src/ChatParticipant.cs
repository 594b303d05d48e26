using UnityEngine;

/// <summary>
/// The player's head label.
/// </summary>
public class ChatParticipant : MonoBehaviour {

	public UILabel hudText_Grade;

	/// <summary>
	/// Shows the grade text (e.g. "Lv02Lv02") on the head label.
	/// </summary>
	public void Set_hudText_Grade (string text) {
		if (hudText_Grade != null)
			hudText_Grade.text = text;
	}
}
