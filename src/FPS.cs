/*
 * Sets up a GUIText readout at start: clears its text and sets timeleft to updateInterval, or
 * turns off without one.
 */
using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour {
	public float updateInterval = 0.5f;
	private float accum = 0;
	private int frames = 0;
	private float timeleft;
	
	public virtual void Start()
	{
		// Disables itself when there is no GUIText.
		if(!guiText)
		{
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			// Returning here keeps the missing guiText from being written.
			return;
		}
		timeleft = updateInterval;
		guiText.text = System.String.Empty;
	}
	
	public virtual void Update()
	{
	}
}
