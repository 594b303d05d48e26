// Stand-in for the Radar Arrows asset's component (RadarArrows). Written from the scripts' calls:
// the settings ExampleScene changes, and enabled (HudToggle). No arrows are drawn here.
using UnityEngine;

public class RadarArrows : MonoBehaviour
{
	public float blindSpot = 0.5f;		// how far off-centre a target must be before its arrow shows
	public float distanceAbove = 1f;	// height of the arrow above the target
	public float size = 32f;			// arrow size in pixels
	public bool hoverOnScreen = true;	// arrows hover over targets that are on screen
	public float hoverAngle = 270f;		// the angle, in degrees, of a hovering arrow
}
