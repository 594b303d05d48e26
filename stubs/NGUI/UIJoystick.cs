// Stand-in for the NGUI joystick widget (UIJoystick). Written from the scripts' calls: ResetJoystick puts the stick back to the centre.
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
	// The stick's deflection, -1..1 on each axis; zero when released.
	public Vector2 position = new Vector2(0f, 0f);
	// The thumb graphic that follows the stick, if any.
	public Transform thumb;

	public void ResetJoystick ()
	{
		position = new Vector2(0f, 0f);
		if (thumb != null)
			thumb.localPosition = Vector3.zero;
	}
}
