// Stand-in for NGUI's NGUITools. Written from the scripts' calls: AddChild_NoCreateObject, which puts an existing object under a UI root.
using UnityEngine;

static public class NGUITools
{
	// Parents child under parent, keeping the child's local position, rotation and scale.
	// With a null parent (or child) nothing changes: the child stays where it is.
	static public GameObject AddChild_NoCreateObject (GameObject parent, GameObject child)
	{
		if (parent != null && child != null)
			child.transform.SetParent(parent.transform, false);
		return child;
	}
}
