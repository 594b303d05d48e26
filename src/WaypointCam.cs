using UnityEngine;

/// <summary>
/// Sits on the "Dragon Waypoint" object; its children, in order, are the dragon's flight path.
/// The child Transforms themselves are held, so turning the parent turns the path.
/// </summary>
public class WaypointCam : MonoBehaviour {

	public static Transform[] waypoints = new Transform[0];

	public virtual void Awake()
	{
		Transform[] points = new Transform[transform.childCount];
		for(int i=0; i<points.Length; i++)
			points[i] = transform.GetChild(i);
		waypoints = points;
	}
}
