/*
 * Logs 123.4567 formatted to at most two decimals, which prints 123.46.
 */
using UnityEngine;

public class PingTest : MonoBehaviour {


	void Update () {
	}

    void Start()
    {
        Debug.Log(string.Format("{0:0.##}", 123.4567));
    }
}
