/*
 * Drives a test scene. Update flies the object with the keyboard, and OnGUI draws buttons that
 * spawn copies of the enemy prefab and adjust fields of the RadarArrows component on the same
 * GameObject, so that component must be attached for the panel to work.
 */
using UnityEngine;

public class ExampleScene : MonoBehaviour 
{
	public Transform enemy;

	public void Update()
	{
		// Player movement
		transform.Translate(Vector3.up * ((Input.GetKey(KeyCode.W)?1:0) - (Input.GetKey(KeyCode.S)?1:0)) / 2.0f, Space.Self);
		// As on the line above, each key pair yields -1, 0 or +1, which is then halved. Holding
		// one key moves the object 0.5 units per frame along a local axis, and holding both keys
		// cancels out.
		transform.Translate(Vector3.right * ((Input.GetKey(KeyCode.D)?1:0) - (Input.GetKey(KeyCode.A)?1:0)) / 2.0f, Space.Self);
		transform.Translate(Vector3.forward * ((Input.GetKey(KeyCode.Space)?1:0) - (Input.GetKey(KeyCode.LeftAlt)?1:0)) / 2.0f, Space.Self);
		// The arrow keys turn the object one degree per frame about its local axes, and DownArrow
		// pitches it in the positive direction.
		transform.Rotate(Vector3.up * ((Input.GetKey(KeyCode.RightArrow)?1:0) - (Input.GetKey(KeyCode.LeftArrow)?1:0)), Space.Self);
		transform.Rotate(Vector3.right * ((Input.GetKey(KeyCode.DownArrow)?1:0) - (Input.GetKey(KeyCode.UpArrow)?1:0)), Space.Self);
	}

	public void OnGUI()
	{
		RadarArrows arrows = (RadarArrows)gameObject.GetComponent(typeof(RadarArrows));

		if(GUILayout.Button("Spawn Enemy"))
		{
			// The int overload of Random.Range excludes its maximum, so x falls in -100..39 and y
			// and z fall in -100..99.
			Instantiate(enemy, new Vector3(Random.Range(-100, 40), Random.Range(-100, 100), Random.Range(-100, 100)), Quaternion.identity);
		}

		GUILayout.Label("Blind Spot");
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("-")) arrows.blindSpot -= 0.1f;
		GUILayout.Label(arrows.blindSpot.ToString());
		if(GUILayout.Button("+")) arrows.blindSpot += 0.1f;
		// Snapping to one decimal removes the float drift that builds up from repeated 0.1 steps.
		// For example, 0.30000001 becomes 3.0000001, rounds to 3, and comes back as 0.3.
		arrows.blindSpot = Mathf.Round(arrows.blindSpot * 10) / 10;
		GUILayout.EndHorizontal();

		GUILayout.Label("Distance Above");
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("-")) arrows.distanceAbove -= 0.1f;
		GUILayout.Label(arrows.distanceAbove.ToString());
		if(GUILayout.Button("+")) arrows.distanceAbove += 0.1f;
		arrows.distanceAbove = Mathf.Round(arrows.distanceAbove * 10) / 10;
		GUILayout.EndHorizontal();

		GUILayout.Label("Size");
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("-")) arrows.size -= 2;
		GUILayout.Label(arrows.size.ToString());
		if(GUILayout.Button("+")) arrows.size += 2;
		GUILayout.EndHorizontal();
		
		arrows.hoverOnScreen = GUILayout.Toggle(arrows.hoverOnScreen, "Hover on-screen");

		GUILayout.Label("Hover Angle");
		arrows.hoverAngle = GUILayout.HorizontalSlider(arrows.hoverAngle, 0, 360);
	}
}
