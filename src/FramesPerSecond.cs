using UnityEngine;

public class FramesPerSecond : MonoBehaviour 
{
    public float updateInterval = 0.5f;
    private float accum = 0.0f; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    // Use this for initialization
    public void Start()
    {
        // Update writes to this GUIText every interval, so the script turns itself off when there
        // is none.
        if( !GetComponent<GUIText>() )
        {
            print ("FramesPerSecond needs a GUIText component!");
            enabled = false;
        }
        else
            timeleft = updateInterval;  
    }

    // Update is called once per frame
    public void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds up per-frame rates scaled by timeScale, and the readout is their mean. Frames of
        // 0.02 s and 0.04 s average to 37.5; a timeScale of 0 reads 0.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            GetComponent<GUIText>().text = string.Empty+(accum/frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    } 
}
