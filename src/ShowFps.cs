/*
 * Shows frame time and frames per second measured against real time, refreshed about once a
 * second. The text goes into a hidden GUIText object that is created on the first report and
 * destroyed when the component is disabled, and the component also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShowFps : MonoBehaviour 
{
    GUIText gui;
    float updateInterval = 1.0f;
    double lastInterval;
    int frames = 0; //Frames drawn over the interval

    // Use this for initialization
    public void Start () 
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    public void OnDisable() 
    {
        if (gui) DestroyImmediate(gui.gameObject);
    }

    // Update is called once per frame
    public void Update () 
    {
        ++frames;

        float timeNow = Time.realtimeSinceStartup;

        if (timeNow > lastInterval + updateInterval)
        {
            if (!gui)
            {
                GameObject go = new GameObject("FPS Display", typeof(GUIText));
                go.hideFlags = HideFlags.HideAndDontSave;
                go.transform.position = new Vector3(0, 0, 0);
                gui = go.guiText;
                gui.pixelOffset = new Vector2(5, 55);
            }
            // Divides the frames counted since the last report by the real seconds elapsed. For
            // example, 75 frames in 1.25 s gives 60 FPS and 16.7 ms.
            float fps = (float)(frames / (timeNow - lastInterval));
            float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
            gui.text = ms.ToString("f1") + "ms " + fps.ToString("f2") +"FPS";

            frames = 0;
            lastInterval = timeNow;
        }
    }    
}
