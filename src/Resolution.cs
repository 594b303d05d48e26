/*
 * At load, switches screens no larger than 960×640 to full-screen 480×320, then loads the main
 * scene.
 */
using UnityEngine;
using System;

[Serializable]
public class Resolution : MonoBehaviour 
{
    public virtual void Awake()
    {
        if( Screen.width <= 960 && Screen.height <= 640)
            Screen.SetResolution(480, 320, true);

        	
		Application.LoadLevel("Life Of Leopard Main");
    }
}
