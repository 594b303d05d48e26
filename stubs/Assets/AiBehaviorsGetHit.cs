// Stand-in for the AI Behaviors asset's hit-taking component (AiBehaviorsGetHit).
// Written from the scripts' calls: CharacterHUD reads HPmax and health.
using UnityEngine;

public class AiBehaviorsGetHit : MonoBehaviour
{
	public float HPmax = 100f;
	public float health = 100f;
}
