/*
 * An empty component holding a nested class whose run method logs 0 to 999.
 */
using UnityEngine;

public class TS : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	class MyThread 
	{ 
		public void run() 
		{ 
			for(int i = 0; i<1000; i++)
			{
				Debug.Log("test: " + i);
			}
		}
	}
}
