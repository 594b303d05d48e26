using UnityEngine;

/// <summary>
/// Marks the part of a carcass whose rigidbody hangs from the hunter's HingeJoint.
/// </summary>
public class CatchPoint : MonoBehaviour {
}
